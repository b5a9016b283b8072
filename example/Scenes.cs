// The game's scenes, built in code with the objects, names, field references and button listeners
// that the scripts look for, as the scene files and the inspector would give them.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Example
{
    public static class Scenes
    {
        /// <summary>
        /// The array order sets the indices used by LoadScene(int): 0 is splash, 4 is game. Level
        /// scenes are not listed; they are loaded by name and reach the default case of Build.
        /// </summary>
        public static readonly string[] BuildList = { "splash", "main", "vehicle_select", "level_select", "game", "vehicle_shop", "bike_shop" };
        /// <summary>Names of the objects that show or hide as a whole: panels, dialogs, marks.</summary>
        static readonly string[] Marks = { "disabled", "Highlight", "Check", "Bubble", "Lockpad", "HighscoreMark" };

        public static bool Marked(string name)
        {
            // "Panel" and "Dialog" match anywhere in the name, while Marks must match exactly. For
            // example, "LoadingPanel" and "Bubble" are marked, but "Bubbles" is not.
            return name.Contains("Panel") || name.Contains("Dialog") || Marks.Contains(name);
        }

        public static void Build(string scene)
        {
            switch (scene)
            {
                case "splash": Splash(); break;
                case "main": MainScene(); break;
                case "vehicle_select": VehicleSelect(); break;
                case "level_select": LevelSelect(); break;
                case "game": Game(); break;
                case "vehicle_shop": VehicleShop(); break;
                case "bike_shop": BikeShop(); break;
                default:
                    // Any name of the form "level" plus an integer builds a level, for example
                    // "level12". "level" alone leaves an empty string that fails TryParse and
                    // throws. The number itself is not used, because every level has the same
                    // layout.
                    if (!scene.StartsWith("level") || !int.TryParse(scene.Substring(5), out _)) throw new ArgumentException("no scene " + scene);
                    Level();
                    break;
            }
        }

        // ---- helpers

        static GameObject Ui(string name, Transform parent, bool active = true, params Type[] types)
        {
            // RectTransform always comes first, ahead of the requested component types.
            GameObject g = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
            // With false, the local position, rotation and scale are kept rather than adjusted to
            // keep the world position.
            if (parent != null) g.transform.SetParent(parent, false);
            // Activity is set last, after parenting, so dialogs can be built inactive under an
            // active canvas.
            g.SetActive(active);
            return g;
        }

        static Text Label(string name, Transform parent, string text = "")
        {
            Text label = Ui(name, parent, true, typeof(Text)).GetComponent<Text>();
            label.text = text;
            return label;
        }

        static Button Btn(string name, Transform parent, string caption, UnityAction onClick = null)
        {
            // The caption child is named "Text", which is the name Host.Show looks for to print a
            // button's caption.
            Button button = Ui(name, parent, true, typeof(Image), typeof(Button)).GetComponent<Button>();
            // Buttons built without an action get no listener here.
            if (onClick != null) button.onClick.AddListener(onClick);
            Label("Text", button.transform, caption);
            return button;
        }

        static GameObject Panel(string name, Transform parent, bool active)
        {
            // Every panel carries a Fader next to its Image.
            return Ui(name, parent, active, typeof(Image), typeof(Fader));
        }

        static void Pointer(string name, Transform parent, UnityAction down, UnityAction up)
        {
            // The pointer area fires its down and up actions only through the host's down and up
            // commands, which invoke these two events.
            EventTrigger trigger = Ui(name, parent, true, typeof(Image), typeof(EventTrigger)).GetComponent<EventTrigger>();
            trigger.onPointerDown.AddListener(down);
            trigger.onPointerUp.AddListener(up);
        }

        static GameObject World(string name, Transform parent, float x, float y, params Type[] types)
        {
            // World objects get no RectTransform, only the types passed in.
            GameObject g = new GameObject(name, types);
            if (parent != null) g.transform.SetParent(parent, false);
            // The position is local, so children are placed relative to their parent. For example,
            // a wheel at -0.7 sits left of its bike.
            g.transform.localPosition = new Vector3(x, y, 0);
            return g;
        }

        static BoxCollider Box(GameObject g, float width, float height, bool trigger)
        {
            BoxCollider box = g.AddComponent<BoxCollider>();
            // Only width and height vary between boxes; the depth is always 10.
            box.size = new Vector3(width, height, 10);
            box.isTrigger = trigger;
            return box;
        }

        static AudioClip Clip(string name) { return new AudioClip { name = name }; }

        /// <summary>The scene's canvas with its loading overlay and fading message.</summary>
        static Transform Canvas()
        {
            // The canvas carries three scripts. The loading panel and the message start inactive
            // and are linked to those scripts right after they are created.
            GameObject canvas = Ui("Canvas", null, true, typeof(UIAdapter), typeof(UILoading), typeof(UIMessage));
            GameObject loading = Panel("LoadingPanel", canvas.transform, false);
            Label("Label", loading.transform);
            canvas.GetComponent<UILoading>().loadingGameObject = loading;
            GameObject message = Ui("Message", canvas.transform, false, typeof(UIMessageController));
            message.GetComponent<UIMessageController>().text = Label("Label", message.transform);
            canvas.GetComponent<UIMessage>().messageObject = message;
            return canvas.transform;
        }

        static void CameraAndSounds(params Type[] cameraScripts)
        {
            // The camera sits at y = 5, and any extra camera scripts are added after the Camera
            // component.
            World("Main Camera", null, 0, 5, new[] { typeof(Camera) }.Concat(cameraScripts).ToArray());
            World("SoundEffects", null, 0, 0, typeof(SoundEffects)).GetComponent<SoundEffects>().cashIn = Clip("cash");
        }

        // ---- scenes

        static void Splash()
        {
            // The splash scene builds a bare canvas instead of Canvas(), so it has no loading
            // overlay or message.
            Transform canvas = Ui("Canvas", null).transform;
            Label("Title", canvas, "Bike racing");
            // The spinner's RectTransform is handed to the Splash script through its _spinner
            // field.
            World("Splash", null, 0, 0, typeof(Splash)).GetComponent<Splash>()._spinner = Ui("Spinner", canvas, true, typeof(Image)).GetComponent<RectTransform>();
            MusicController music = World("Music", null, 0, 0, typeof(MusicController)).GetComponent<MusicController>();
            music.menuMusic = Clip("menu music");
            music.gameMusic = Clip("game music");
        }

        static void MainScene()
        {
            CameraAndSounds();
            World("WebConfigurator", null, 0, 0, typeof(WebConfigurator));
            World("NativeHandler", null, 0, 0, typeof(NativeHandler));
            Transform canvas = Canvas();
            GameObject menuObject = World("MainMenu", null, 0, 0, typeof(MainMenu), typeof(MainMenuController), typeof(MenuBreakCaller));
            MainMenu menu = menuObject.GetComponent<MainMenu>();
            MainMenuController menuController = menuObject.GetComponent<MainMenuController>();
            menuController.lblMoney = Label("Money", canvas);
            menuController.lblLives = Label("Lives", canvas);
            Btn("Play", canvas, "Play", menu.OnPlayClicked);
            Btn("Web", canvas, "Web", menu.OnWebClicked);
            // The bubble is a child of the More games button and is given to the menu, which can
            // show or hide it.
            menu.moreGamesBubble = Ui("Bubble", Btn("MoreGames", canvas, "More games", menu.OnMoreGamesClicked).transform);
            // This button gets no listener; the only thing added to it is a MoreGames component.
            Btn("FeaturedGame", canvas, "Featured game").gameObject.AddComponent<MoreGames>();
            Btn("Gifts", canvas, "Gifts", menu.OnGiftsClicked);

            // purchases: the purchaser first, so its items get their prices before they start
            Purchaser purchaser = World("Purchaser", null, 0, 0, typeof(Purchaser)).GetComponent<Purchaser>();
            // The shop panel starts hidden. Both PurchaseController and MainMenu hold the same
            // panel object.
            GameObject shop = Panel("ShopPanel", canvas, false);
            Transform dialog = Ui("Dialog", shop.transform).transform;
            Btn("Close", dialog, "Close");
            Transform items = Ui("Items", dialog).transform;
            Btn("Restore", items, "Restore");
            // Each shop item is a button with labels, cost and check mark; see ShopItem below.
            purchaser.purchaseItems = new PurchaseItem[] { ShopItem<UnlockLives3>("Lives3", items, "+3 lives"), ShopItem<UnlockBikes>("Bikes", items, "All bikes") };
            PurchaseController purchases = menuObject.AddComponent<PurchaseController>();
            purchases.btnShop = Btn("Shop", canvas, "Shop");
            purchases.panelShop = shop;
            menu.shopPanel = shop;

            GameObject gifts = Panel("GiftsPanel", canvas, false);
            GiftsPanel giftsPanel = gifts.AddComponent<GiftsPanel>();
            // The lambdas capture giftsPanel, and their amounts match the captions: 1000 and 500
            // coins.
            giftsPanel.btnSubscribe = Btn("Subscribe", gifts.transform, "Subscribe: 1000 coins", () => giftsPanel.RewardYoutubeSubscription(1000));
            Btn("Video", gifts.transform, "Watch a video: 500 coins", () => giftsPanel.RewardYoutube(500));
            Btn("Close", gifts.transform, "Close", giftsPanel.Close);
            menu.giftsPanel = giftsPanel;

            // The update panel starts hidden. UpdateController gets its panel and its two buttons,
            // and the menu gets the same panel.
            GameObject update = Panel("UpdatePanel", canvas, false);
            Label("Message", update.transform, "A new version is out!");
            UpdateController updateController = World("UpdateController", null, 0, 0, typeof(UpdateController)).GetComponent<UpdateController>();
            updateController.updatePanel = update;
            updateController.updateButton = Btn("Update", update.transform, "Update");
            updateController.closeButton = Btn("Close", update.transform, "Close");
            menu.updatePanel = update;

            GameObject exit = Panel("ExitPanel", canvas, false);
            Label("Message", exit.transform, "Leave the game?");
            Btn("Yes", exit.transform, "Yes", menu.OnExitClicked);
            // No and Exit show or hide the exit panel directly, without any script.
            Btn("No", exit.transform, "No", () => exit.SetActive(false));
            Btn("Exit", canvas, "Exit", () => exit.SetActive(true));
            menu.exitInterstitial = exit;

            GameObject interstitial = Panel("InterstitialPanel", canvas, false);
            Button adImage = Btn("AdImage", interstitial.transform, "Ad");
            Btn("Close", adImage.transform, "X");
            // The ad script gets the interstitial panel's transform. The panel's AdImage button
            // holds the X close button as a child.
            World("InterstitialAd", null, 0, 0, typeof(InterstitialAd)).GetComponent<InterstitialAd>().panelInterstitial = interstitial.transform;

            Transform banner = Ui("BannerAd", canvas, true, typeof(BannerAd)).transform;
            Ui("BannerImage", banner, true, typeof(Image), typeof(Button), typeof(BannerImage));
            // The banner holds both an image form and a video form, each a button with its own
            // script.
            Ui("BannerVideo", banner, true, typeof(VideoPlayer), typeof(RawImage), typeof(Button), typeof(BannerVideo));

            // The rating dialog is the one main-scene panel that is built active, so it shows as
            // soon as the scene loads.
            GameObject rating = Panel("RatingDialog", canvas, true);
            UIRatingDialog ratingDialog = rating.AddComponent<UIRatingDialog>();
            Label("Message", rating.transform, "Like the game? Rate it for 500 coins!");
            Btn("Rate", rating.transform, "Rate", ratingDialog.OnRateClicked);
            Btn("Close", rating.transform, "Close", ratingDialog.OnCloseClicked);

            GameObject options = Panel("OptionsPanel", canvas, false);
            ToggleGroup group = options.AddComponent<ToggleGroup>();
            UISteeringOption steering = options.AddComponent<UISteeringOption>();
            // Both toggles share one ToggleGroup, so the host's click keeps whichever is clicked
            // on, as with radio buttons.
            steering.toggles = new[] { SteeringToggle("Tilting", options.transform, group, UISteeringOption.Option.TILTING), SteeringToggle("Arrows", options.transform, group, UISteeringOption.Option.ARROWS) };
            // Saving stores the choice and then hides the options panel.
            Btn("Save", options.transform, "Save", () => { steering.Save(); options.SetActive(false); });
            Btn("Options", canvas, "Options", () => options.SetActive(true));
        }

        static T ShopItem<T>(string name, Transform parent, string description) where T : PurchaseItem
        {
            // The description appears twice on each item: as the button caption and as the
            // Description label.
            T item = Btn(name, parent, description).gameObject.AddComponent<T>();
            item.lblDescription = Label("Description", item.transform, description);
            item.lblCost = Label("Cost", item.transform);
            // The check mark starts inactive.
            item.lblCheck = Ui("Check", item.transform, false, typeof(Image));
            return item;
        }

        static UISteeringOption.OptionToggle SteeringToggle(string name, Transform parent, ToggleGroup group, UISteeringOption.Option option)
        {
            Toggle toggle = Ui(name, parent, true, typeof(Toggle)).GetComponent<Toggle>();
            toggle.group = group;
            return new UISteeringOption.OptionToggle { toggle = toggle, option = option };
        }

        static void VehicleSelect()
        {
            CameraAndSounds();
            Transform canvas = Canvas();
            UnlockableItemsRotator rotator = World("Vehicles", null, 0, 0, typeof(UnlockableItemsRotator)).GetComponent<UnlockableItemsRotator>();
            // Three bikes are built. bike_1 costs 0 and is unlocked, bike_2 costs 5000 and bike_3
            // costs 10000. Only bike_1 is active, and each id equals its object name.
            for (int i = 0; i < 3; i++)
            {
                UnlockableItem vehicle = World("bike_" + (i + 1), rotator.transform, 0, 0, typeof(UnlockableItem)).GetComponent<UnlockableItem>();
                vehicle.id = vehicle.name;
                vehicle.cost = i * 5000;
                vehicle.isUnlocked = i == 0;
                vehicle.gameObject.SetActive(i == 0);
            }
            World("VehicleSelection", null, 0, 0, typeof(VehicleSelection));
            GameObject menuObject = World("Menu", null, 0, 0, typeof(VehicleSelectMenu), typeof(UpgradesController));
            VehicleSelectMenu menu = menuObject.GetComponent<VehicleSelectMenu>();
            menu.rotator = rotator;
            menu.panelCost = Panel("CostPanel", canvas, true);
            menu.lblCost = Label("Cost", menu.panelCost.transform);
            menu.btnBuy = Btn("Buy", canvas, "Buy", menu.OnPurchaseClicked).gameObject;
            menu.btnNext = Btn("Next", canvas, "Next", menu.OnNextClicked).gameObject;
            menu.lblMoney = Label("Money", canvas);
            Btn("Previous", canvas, "Back", menu.OnPreviousClicked);
            Btn("NextVehicle", canvas, ">", rotator.OnNextItemClicked);
            Btn("PreviousVehicle", canvas, "<", rotator.OnPreviousItemClicked);
            UpgradesController upgrades = menuObject.GetComponent<UpgradesController>();
            upgrades.rotator = rotator;
            upgrades.upgradePanel = Panel("UpgradesPanel", canvas, true);
            // There is one row per upgrade, named after the enum's ToString, for example "SPEED".
            // Each row has a Level object with a Scrollbar and a Name label, and an Upgrade
            // button.
            foreach (UpgradeItem.Upgrade type in new[] { UpgradeItem.Upgrade.ROTATION, UpgradeItem.Upgrade.SPEED, UpgradeItem.Upgrade.JUMP })
            {
                GameObject item = Ui(type.ToString(), upgrades.upgradePanel.transform, true, typeof(UpgradeItem));
                item.GetComponent<UpgradeItem>().type = type;
                Label("Name", Ui("Level", item.transform, true, typeof(Scrollbar)).transform);
                // The caption is empty, so Host.Show prints this button as " []".
                Btn("Upgrade", item.transform, "");
            }
        }

        static void LevelSelect()
        {
            Transform canvas = Canvas();
            LevelSelector selector = World("LevelSelector", null, 0, 0, typeof(LevelSelector)).GetComponent<LevelSelector>();
            // totalLevelsCount is 36, while only six plates are built, Plate1 to Plate6.
            selector.totalLevelsCount = 36;
            selector.levelPlatesHolder = Ui("Plates", canvas).transform;
            for (int i = 0; i < 6; i++)
            {
                Transform plate = Ui("Plate" + (i + 1), selector.levelPlatesHolder, true, typeof(Image), typeof(Button), typeof(LevelPlate)).transform;
                Label("Level", plate);
                Label("Time", plate);
                // Stars are named Star1 to Star3, the prefix Host.Show uses to report them as gold
                // or gray.
                for (int star = 1; star <= 3; star++) Ui("Star" + star, plate, true, typeof(Image));
                Ui("disabled", plate, true, typeof(Image));
                // On every plate, "disabled" starts active and "Highlight" starts inactive. Both
                // names are in Marks.
                Ui("Highlight", plate, false, typeof(Image));
            }
            // The handler name is used as spelled.
            Btn("Previous", canvas, "<", selector.OnPreviusSetClicked);
            Btn("Next", canvas, ">", selector.OnNextSetClicked);
            Btn("Back", canvas, "Back", selector.OnBackClicked);
            Btn("Play", canvas, "Play", selector.OnPlayClicked);
        }

        static void Game()
        {
            World("Main Camera", null, 0, 5, typeof(Camera), typeof(SmoothFollow));
            World("Light", null, 0, 10, typeof(Light), typeof(AmbientController));
            Transform canvas = Canvas();
            // Four scripts share this one object; the fields below link them to the UI.
            GameObject controllerObject = World("GameController", null, 0, 0, typeof(GameController), typeof(LevelIndicatorsController), typeof(MotorbikeUIController), typeof(LevelController));
            GameController game = controllerObject.GetComponent<GameController>();
            MotorbikeUIController ui = controllerObject.GetComponent<MotorbikeUIController>();
            game.IsMobile = true;
            // Range(1, 3) builds three prefabs, bike_1 to bike_3, with speeds 10, 12 and 14.
            game.motoPrefabs = Enumerable.Range(1, 3).Select(Bike).ToArray();
            game.lblLivesCount = Label("Lives", canvas);
            game.levelLabel = Label("Level", canvas);
            game.lblLevelTime = Label("Time", canvas);

            LevelIndicatorsController indicators = controllerObject.GetComponent<LevelIndicatorsController>();
            indicators.playerProgress = Ui("Progress", canvas, true, typeof(Slider)).GetComponent<Slider>();
            indicators.handleSlideArea = Ui("SlideArea", indicators.playerProgress.transform).GetComponent<RectTransform>();
            // The slide area is 500 × 20. The coin and checkpoint indicator prefabs are built
            // inside it.
            indicators.handleSlideArea.sizeDelta = new Vector2(500, 20);
            indicators.coinIndicatorPrefab = Ui("CoinIndicator", indicators.handleSlideArea, true, typeof(Image)).GetComponent<RectTransform>();
            indicators.checkpointIndicatorPrefab = Ui("CheckpointIndicator", indicators.handleSlideArea, true, typeof(Image)).GetComponent<RectTransform>();

            Btn("Pause", canvas, "Pause", game.OnPauseClicked);
            Btn("Jump", canvas, "Jump", game.OnJumpClicked);
            // Throttle and brake pass a flag to one handler. Lean left and lean right use separate
            // press and release handlers.
            Pointer("Throttle", canvas, () => ui.OnThrottlePressed(true), () => ui.OnThrottlePressed(false));
            Pointer("Brake", canvas, () => ui.OnBrakePressed(true), () => ui.OnBrakePressed(false));
            Pointer("Left", canvas, ui.OnLeanLeftPressed, ui.OnLeanLeftReleased);
            Pointer("Right", canvas, ui.OnLeanRightPressed, ui.OnLeanRightReleased);

            game.dialogLevelPaused = Panel("PausedDialog", canvas, false);
            Btn("Resume", game.dialogLevelPaused.transform, "Resume", game.OnResumeClicked);
            Btn("Restart", game.dialogLevelPaused.transform, "Restart", game.OnRestartClicked);
            Btn("Menu", game.dialogLevelPaused.transform, "Menu", game.OnMenuClicked);

            game.dialogLevelFailed = Panel("FailedDialog", canvas, false);
            Transform failed = game.dialogLevelFailed.transform;
            game.lblCurrentMoney = Label("Money", failed);
            game.gameOverContinueMessage = Label("Message", failed);
            // The continue message starts hidden inside the failed dialog.
            game.gameOverContinueMessage.gameObject.SetActive(false);
            Btn("Continue", failed, "Continue", game.OnContinueFromCheckpointClicked);
            Btn("Restart", failed, "Restart", game.OnRestartClicked);
            Btn("Menu", failed, "Menu", game.OnMenuClicked);

            game.dialogLevelCompleted = Panel("CompletedDialog", canvas, false);
            Transform done = game.dialogLevelCompleted.transform;
            game.gameFinishStars = Label("Stars", done);
            game.gameFinishStarsTotal = Label("StarsTotal", done);
            game.gameFinishFrontFlips = Label("FrontFlips", done);
            game.gameFinishFrontFlipsTotal = Label("FrontFlipsTotal", done);
            game.gameFinishBackFlips = Label("BackFlips", done);
            game.gameFinishBackFlipsTotal = Label("BackFlipsTotal", done);
            game.gameFinishTime = Label("Time", done);
            game.gameFinishTimeTotal = Label("TimeTotal", done);
            // The highscore mark starts inactive and is listed in Marks.
            game.gameFinishHighscoreMark = Ui("HighscoreMark", done, false, typeof(Image));
            game.gameFinishTotal = Label("Total", done);
            Btn("NextLevel", done, "Next level", game.OnNextLevelClicked);
            Btn("Restart", done, "Restart", game.OnRestartClicked);
            Btn("Menu", done, "Menu", game.OnMenuClicked);
        }

        /// <summary>A bike prefab: rigid body, two wheels (the rear one tagged), the rider's body trigger.</summary>
        static GameObject Bike(int number)
        {
            GameObject bike = World("bike_" + number, null, 0, 1, typeof(Motorcycle_Controller));
            Motorcycle_Controller controller = bike.GetComponent<Motorcycle_Controller>();
            // The speed is 8 + 2 × number: 10 for bike 1 and 14 for bike 3.
            controller.speed = 8 + 2 * number;
            controller.crowdCheering = Clip("crowd cheering");
            bike.GetComponent<Rigidbody>().mass = 200;
            // The wheels are 0.6 solid boxes at x ±0.7, 0.5 below the bike's origin. Only the rear
            // wheel carries the "rear_wheel" tag.
            Box(World("rear_wheel", bike.transform, -0.7f, -0.5f), 0.6f, 0.6f, false).tag = "rear_wheel";
            Box(World("front_wheel", bike.transform, 0.7f, -0.5f), 0.6f, 0.6f, false);
            // The body trigger is a 1.2 × 0.6 trigger box under "body", 0.5 above the bike's
            // origin. BodyTrigger returns early for trigger colliders, so only solid colliders it
            // touches are treated as a crash.
            Box(World("body_trigger", World("body", bike.transform, 0, 0.5f).transform, 0, 0, typeof(BodyTrigger)), 1.2f, 0.6f, true);
            return Engine.MakePrefab(bike);
        }

        /// <summary>One layout for every level: start, three coins, a checkpoint, a snapping plank, the finish.</summary>
        static void Level()
        {
            // The ground is centred at x = 50 and is 200 wide and 1 high, so it spans x −50 to 150
            // with its top at y = 0.
            Box(World("ground", null, 50, -0.5f), 200, 1, false);
            World("level_start", null, 0, 0);
            // The finish trigger is 10 tall at x = 80, as a child of "finish".
            Box(World("finish trigger", World("finish", null, 80, 0).transform, 0, 0), 1, 10, true);
            Transform coins = World("coins", null, 0, 0).transform;
            // Coins are trigger boxes at x 10, 30 and 50, each 1 above the ground's top.
            foreach (float x in new[] { 10f, 30f, 50f }) Box(World("coin", coins, x, 1, typeof(CoinRotator)), 1, 2, true);
            // The checkpoint at x = 20 lies between the first and second coins. Checkpoint stores
            // its own position when the bike enters it.
            Box(World("checkpoint", null, 20, 0, typeof(Checkpoint)), 1, 10, true);
            GameObject plank = World("snapping plank", null, 40, -0.25f, typeof(GameObjectSnapper));
            // The plank is centred at y = −0.25 and is 0.5 high, so its top is at y = 0, level
            // with the ground. It spans x 38 to 42.
            Box(plank, 4, 0.5f, false);
            plank.GetComponent<GameObjectSnapper>().snapSound = Clip("snap");
            // The snapper is given its own object as the one to snap.
            plank.GetComponent<GameObjectSnapper>().snappingGameObject = plank;
            // The snap emitter sits at the plank's x.
            World("snap_emitter", null, 40, 0, typeof(ParticleSystem));
            World("LevelLoadedNotifier", null, 0, 0, typeof(LevelLoadedNotifier));
        }

        /// <summary>The shop screens' common layout; the items are the holder's children, the first one owned.</summary>
        static T Shop<T, TItem>(string[] items) where T : ItemSelectController where TItem : ItemInfo
        {
            // The shop canvas has only UIAdapter and not Canvas()'s overlays; the shop uses its
            // own LoadingDialog instead.
            Transform canvas = Ui("Canvas", null, true, typeof(UIAdapter)).transform;
            T shop = World("Shop", null, 0, 0, typeof(T)).GetComponent<T>();
            shop.itemsHolder = World("Items", null, 0, 0).transform;
            for (int i = 0; i < items.Length; i++)
            {
                TItem item = World(items[i], shop.itemsHolder, 0, 0, typeof(TItem), typeof(ItemRotator)).GetComponent<TItem>();
                item.id = items[i];
                // Prices are 0, 3000 and 6000 for three items. Only the first item is unlocked and
                // active.
                item.price = i * 3000;
                item.isUnlocked = i == 0;
                item.gameObject.SetActive(i == 0);
            }
            shop.lblCost = Label("Cost", canvas);
            shop.lblMoney = Label("Money", canvas);
            shop.imgLockpad = Ui("Lockpad", canvas, true, typeof(Image));
            shop.btnBuy = Btn("Buy", canvas, "Buy", shop.OnBuyClicked).gameObject;
            shop.btnNext = Btn("Next", canvas, "Next", () =>
            {
                // The type is checked when the button is clicked. The vehicle shop's Next calls
                // OnCustomNextClicked, and every other shop calls OnNextClicked.
                if (shop is VehicleSelectController vehicles) vehicles.OnCustomNextClicked(); else shop.OnNextClicked();
            }).gameObject;
            Btn("Back", canvas, "Back", shop.OnBackClicked);
            Btn("PreviousItem", canvas, "<", shop.OnPreviousItemClicked);
            Btn("NextItem", canvas, ">", shop.OnNextItemClicked);
            // The purchase and loading dialogs are both built active.
            shop.dialogPurchase = Panel("PurchaseDialog", canvas, true);
            shop.lblPurchaseMessage = Label("Message", shop.dialogPurchase.transform);
            Btn("OK", shop.dialogPurchase.transform, "OK", shop.OnOkClicked);
            shop.dialogLoading = Panel("LoadingDialog", canvas, true);
            return shop;
        }

        static void VehicleShop()
        {
            VehicleSelectController shop = Shop<VehicleSelectController, VehicleInfo>(new[] { "jeep", "truck", "tank" });
            // Shop returns only the controller, so the canvas is found again as the parent of
            // lblCost, which Shop put directly on the canvas.
            Transform canvas = shop.lblCost.transform.parent;
            shop.sliderWeaponLevel = Ui("WeaponLevel", canvas, true, typeof(Slider)).GetComponent<Slider>();
            // The weapon-level slider's maximum is 5.
            shop.sliderWeaponLevel.maxValue = 5;
            shop.lblUpgradeCost = Label("UpgradeCost", canvas);
            Btn("UpgradeWeapon", canvas, "Upgrade weapon", shop.OnWeaponUpgradeClicked);
            // The night/day dialog starts hidden. Night passes true and Day passes false to the
            // same handler.
            shop.dialogNightDay = Panel("NightDayDialog", canvas, false);
            Btn("Night", shop.dialogNightDay.transform, "Night", () => shop.OnNightDayClicked(true));
            Btn("Day", shop.dialogNightDay.transform, "Day", () => shop.OnNightDayClicked(false));
        }

        static void BikeShop()
        {
            // The bike shop has only the common layout, with the three items scooter, chopper and
            // racer.
            Shop<BikeSelectController, BikeInfo>(new[] { "scooter", "chopper", "racer" });
        }
    }
}
