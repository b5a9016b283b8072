/*
 * Plays level runs end to end through typed commands and checks the results in UI texts, score
 * statics, saved prefs and the bike's physics. Each test starts from the fixture's fresh state and
 * zero money. Crash is a short scripted jump with a back tilt that the tests use to lose a life.
 * Wait lengths and the positions asserted depend on the layout of the levels played.
 */
using Example;
using UnityEngine;
using Xunit;

/// <summary>Jobs of a level run: riding, crashing, finishing, night, ad breaks, camera.</summary>
public class RideTests : Player
{
    [Fact]
    public void TheChosenBikeRidesJumpsFlipsPicksStarsAndPauses()
    {
        ToVehicleSelect();
        // Money is set while on vehicle select so that the Buy below succeeds; the bike_2 name
        // check confirms the bought vehicle is the one ridden.
        PrefsHelper.SetMoney(5000);
        Do("click Canvas/NextVehicle", "click Canvas/Buy", "click Canvas/Next", "wait 0.3", "click Canvas/Plates/Plate1", "click Canvas/Play", "wait 0.5");
        Assert.StartsWith("bike_2", Bike.name);
        Assert.Equal("2", Text("Canvas/Lives"));
        Assert.Equal("L1", Text("Canvas/Level"));
        Assert.False(Shown("Canvas/LoadingPanel"));

        Do("down Canvas/Throttle", "wait 1.5");
        Assert.Equal("00:01", Text("Canvas/Time"));
        Assert.True(Bike.transform.position.x > 5);
        Do("up Canvas/Throttle", "down Canvas/Brake", "wait 1", "up Canvas/Brake");
        // Holding the brake for a second brings the horizontal velocity to exactly zero.
        Assert.Equal(0, Bike.GetComponent<Rigidbody>().velocity.x);
        Assert.Equal(1, GameController.score.collectedStarsCount);
        // A collected star's coin object is no longer shown.
        Assert.False(Shown("coins/coin"));

        // A jump with a full back tilt held for 0.9 s, then 2 s to land, counts as one back flip;
        // the same with tilt 1 counts as a front flip.
        Do("click Canvas/Jump", "tilt -1", "wait 0.9", "tilt 0", "wait 2");
        Assert.Equal(1, GameController.score.backFlipsCount);
        Do("click Canvas/Jump", "tilt 1", "wait 0.9", "tilt 0", "wait 2");
        Assert.Equal(1, GameController.score.frontFlipsCount);
        // The progress slider is a fraction of the level: between 0.1 and 0.3 at this point.
        Assert.InRange(Host.Resolve("Canvas/Progress").GetComponent<UnityEngine.UI.Slider>().value, 0.1f, 0.3f);

        Do("click Canvas/Pause");
        Vector3 at = Bike.transform.position;
        // The throttle is held during the pause, yet the bike does not move; it is still held
        // after Resume, so the bike moves again.
        Do("down Canvas/Throttle", "wait 1");
        Assert.Equal(at, Bike.transform.position);
        Do("click Canvas/PausedDialog/Resume", "wait 1");
        Assert.NotEqual(at, Bike.transform.position);

        Do("wait 1.5", "up Canvas/Throttle", "down Canvas/Brake", "wait 1", "up Canvas/Brake");
        // Riding on past this point breaks the snapping plank away, so it is no longer shown.
        Assert.False(Shown("snapping plank"));
        Do("click Canvas/Jump", "tilt -1", "wait 0.9", "tilt 0", "wait 2");
        Assert.Equal(2, GameController.score.backFlipsCount);
        // A life is lost only after the wait following the crash: lives go from 2 to 1.
        Crash(); Do("wait 3");
        Assert.Equal("1", Text("Canvas/Lives"));
    }

    void Crash()
    {
        // The back tilt lasts 0.4 s, shorter than the 0.9 s used for a flip; the callers' checks
        // show this costs a life once they wait 3 s.
        Do("wait 0.5", "click Canvas/Jump", "tilt -1", "wait 0.4", "tilt 0", "wait 2");
    }

    [Fact]
    public void ACrashCostsALifeRespawnsAtTheCheckpointAndEndsInTheFailedDialog()
    {
        ToGame();
        Do("down Canvas/Throttle", "wait 2.5", "up Canvas/Throttle", "down Canvas/Brake", "wait 1", "up Canvas/Brake");
        // Passing the checkpoint stores a copy of the score at that moment, here one star.
        Assert.Equal(1, Checkpoint.scoreAtLastPoint.collectedStarsCount);
        Crash();
        // Right after Crash the life count is unchanged; it drops only after the 3 s wait.
        Assert.Equal("2", Text("Canvas/Lives"));
        Do("wait 3");
        Assert.Equal("1", Text("Canvas/Lives"));
        // Precision 1 rounds both values to one decimal place, so the respawn x must round to
        // 20.0, the checkpoint's position.
        Assert.Equal(20, Bike.transform.position.x, 1);
        // The score is restored to the checkpoint copy, and the star collected earlier stays
        // collected.
        Assert.Equal(1, GameController.score.collectedStarsCount);
        Assert.False(Shown("coins/coin"));

        Crash(); Do("wait 3");
        Assert.Equal("0", Text("Canvas/Lives"));
        Crash(); Do("wait 3");
        Assert.True(Shown("Canvas/FailedDialog"));
        // With no lives left, the failed dialog appears and the game is stopped at time scale
        // zero.
        Assert.Equal(0, Time.timeScale);
        Do("click Canvas/FailedDialog/Continue");
        Assert.Equal("Ups! No money...", Text("Canvas/FailedDialog/Message"));

        PrefsHelper.SetMoney(300);
        Do("click Canvas/FailedDialog/Continue");
        Assert.False(Shown("Canvas/FailedDialog"));
        // With 300, Continue takes 100 and leaves 200; the next Continue takes 200 and leaves 0,
        // so each continue costs more than the last.
        Assert.Equal(200, PrefsHelper.GetMoney());
        Crash(); Do("wait 3", "click Canvas/FailedDialog/Continue");
        Assert.Equal(0, PrefsHelper.GetMoney());

        Crash(); Do("wait 3", "click Canvas/FailedDialog/Restart", "wait 0.1");
        Assert.Equal("2", Text("Canvas/Lives"));
        // Restart gives back two lives and clears the checkpoint to the origin.
        Assert.Equal(Vector3.zero, Checkpoint.GetLastPosition());
        Do("down Canvas/Throttle", "wait 5", "click Canvas/Jump", "tilt -1", "wait 0.4", "tilt 0", "wait 4", "up Canvas/Throttle", "wait 0.7");
        Assert.False(Shown("Canvas/CompletedDialog"));
        // This run crashes after the checkpoint without finishing, so the bike respawns at x 20
        // with one life left.
        Assert.Equal(20, Bike.transform.position.x, 1);
        // Two more crashes use up lives 1 and 0, and the failed dialog opens again.
        for (int life = 1; life >= 0; life--) { Crash(); Do("wait 3"); }
        Do("click Canvas/FailedDialog/Menu", "wait 0.1");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void FinishingPaysSavesAndUnlocksTheNextLevelAndTheLastOneGoesBackToTheStart()
    {
        ToGame();
        Do("down Canvas/Throttle", "wait 6", "click Canvas/Jump", "tilt -1", "wait 0.4", "tilt 0", "wait 1.5");
        // The cheer plays at the finish, but the completed dialog appears only after the further 2
        // s wait.
        Assert.Equal("crowd cheering", Bike.GetComponent<AudioSource>().lastOneShot.name);
        Assert.False(Shown("Canvas/CompletedDialog"));
        Do("wait 2");
        Assert.Equal("3/3 x $1000", Text("Canvas/CompletedDialog/Stars"));
        Assert.Equal("$6000", Text("Canvas/CompletedDialog/TimeTotal"));
        // Three stars at $1000 each make $3000, plus the $6000 time bonus, for $9000; this is paid
        // onto the starting balance of zero.
        Assert.Equal("TOTAL: $9000", Text("Canvas/CompletedDialog/Total"));
        Assert.True(Shown("Canvas/CompletedDialog/HighscoreMark"));
        Assert.Equal(9000, PrefsHelper.GetMoney());
        Assert.Equal(3, LevelPrefsHelper.GetLevelStars(0));
        // The level's best time is saved in whole seconds, and finishing the level unlocks the
        // next one.
        Assert.InRange(LevelPrefsHelper.GetLevelTime(0), 5, 10);
        Assert.True(LevelPrefsHelper.IsLevelUnlocked(1));
        Do("click Canvas/Jump", "wait 0.1");
        // A jump after the finish no longer lifts the bike.
        Assert.Equal(0, Bike.GetComponent<Rigidbody>().velocity.y);
        Do("wait 9");
        Assert.Equal("2", Text("Canvas/Lives"));
        // Nine more seconds neither cost a life nor pay the reward a second time.
        Assert.Equal(9000, PrefsHelper.GetMoney());

        Do("click Canvas/CompletedDialog/NextLevel", "wait 0.1");
        Assert.Equal("L2", Text("Canvas/Level"));
        // The label counts from 1 while the level name counts from 0: label L2 is level1.
        Assert.Equal("level1", LevelController.CURRENT_LEVEL_NAME);
        // With the selected index set straight to 35, NextLevel after this finish ends on the
        // splash scene instead of loading another level.
        LevelSelector.SELECTED_LEVEL_INDEX = 35;
        Do("down Canvas/Throttle", "wait 10.5", "click Canvas/CompletedDialog/NextLevel", "wait 0.05");
        Assert.Equal("splash", Scene);
    }

    [Fact]
    public void ASlowFinishPaysHalfTheTimeBonus()
    {
        ToGame();
        Do("wait 90", "down Canvas/Throttle", "wait 10.5");
        // Starting 90 s late halves the time bonus: $3000 instead of the $6000 for a fast finish.
        Assert.Equal("$3000", Text("Canvas/CompletedDialog/TimeTotal"));
    }

    [Fact]
    public void TheChosenNightTurnsTheLevelLightOff()
    {
        ToGame();
        Assert.Equal(1, Find<Light>().intensity);
        AmbientController.IS_NIGHT = true;
        // The night flag only takes effect when the level loads, so the test restarts the level to
        // see the light go from 1 to 0.
        Do("click Canvas/Pause", "click Canvas/PausedDialog/Restart", "wait 0.1");
        Assert.Equal(0, Find<Light>().intensity);
    }

    [Fact]
    public void AdBreaksWithoutThePlugInContinueTheFlow()
    {
        ToMain();
        // A break value of 1 makes the game reach for the Android plugin class; off device that
        // fails and shows up in Log, and play still continues.
        WebConfigurator.Instance.gameEnterBreak = 1;
        WebConfigurator.Instance.gameExitBreak = 1;
        Do("click Canvas/Play", "wait 0.3", "click Canvas/Next", "wait 0.3", "click Canvas/Plates/Plate1", "click Canvas/Play", "wait 0.3");
        Assert.Contains("AndroidJavaClass", Log);
        Assert.False(Shown("Canvas/LoadingPanel"));
        Assert.False(AudioListener.pause);
        Do("click Canvas/Pause");
        // Sharing while paused leaves the game stopped at time scale zero.
        NativeHandler.ShareThisGame();
        Assert.Equal(0, Time.timeScale);
        Do("click Canvas/PausedDialog/Resume");
        Do("wait 1");
        // The clock shows only the second played after Resume.
        Assert.Equal("00:01", Text("Canvas/Time"));
        // The exit break, also set to 1, still lets Menu reach the main scene.
        Do("down Canvas/Throttle", "wait 10.5", "click Canvas/CompletedDialog/Menu", "wait 0.1");
        Assert.Equal("main", Scene);
    }

    [Fact]
    public void TheCameraFollowsTheBikeAndSnappingPartsBreakAway()
    {
        ToGame();
        // The snapper is found before riding because the plank it breaks is gone afterwards.
        GameObjectSnapper snapper = Find<GameObjectSnapper>();
        Do("down Canvas/Throttle", "wait 5");
        // After 5 s the camera stays within 2 units of the bike along x.
        Assert.InRange(Find<SmoothFollow>().transform.position.x - Bike.transform.position.x, -2, 2);
        Assert.False(Shown("snapping plank"));
        Assert.Equal(70, Find<ParticleSystem>().emitted);
        Assert.Equal("snap", snapper.GetComponent<AudioSource>().lastOneShot.name);
    }
}
