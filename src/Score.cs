/*
 * Plain record of a run's flips, collected stars and time; CreateInstance zeroes every field.
 */
using UnityEngine;

public class Score {
	public int frontFlipsCount;
	public int backFlipsCount;
	public int collectedStarsCount;
	public float time;

	#region Pseudo-constructor

	public static Score CreateInstance(){
		Score score = new Score ();
		score.collectedStarsCount = 0;
		score.frontFlipsCount = 0;
		score.backFlipsCount = 0;
		score.time = 0;

		return score;
	}

	#endregion

	#region Methods

	/// <summary>
	/// Time is not included in this text.
	/// </summary>
	public string ToString(){
		return "front flips: "+frontFlipsCount +
			", back flips: "+backFlipsCount +
			", collected stars: "+collectedStarsCount;
	}

	/// <summary>
	/// Copies all four fields into a new object, so later changes to this score don't affect the
	/// copy.
	/// </summary>
	public Score GetACopy(){
		Score copy = new Score ();
		copy.frontFlipsCount = this.frontFlipsCount;
		copy.backFlipsCount = this.backFlipsCount;
		copy.collectedStarsCount = this.collectedStarsCount;
		copy.time = this.time;

		return copy;
	}

	#endregion
}
