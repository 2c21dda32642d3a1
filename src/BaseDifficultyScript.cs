/*
 * Maps a level to a value: 0 below StartingLevel, otherwise ValueCurve evaluated at the level's
 * position between StartingLevel and MaxLevel.
 */
using UnityEngine;

public class BaseDifficultyScript : ScriptableObject {

	public int StartingLevel;
	public int MaxLevel;

	public AnimationCurve ValueCurve;

	public virtual float GetValue(int currentLevel)
	{
		if (currentLevel < StartingLevel) {
			return 0;
		}

		// InverseLerp clamps: for levels 10 to 30, level 20 gives 0.5 and level 40 gives 1.
		float t = Mathf.InverseLerp (StartingLevel, MaxLevel, currentLevel);

		return ValueCurve.Evaluate (t);

	}



}
