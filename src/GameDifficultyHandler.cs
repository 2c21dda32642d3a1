/*
 * Turns a level number into tuned game values. Each DifficultyTypes member's integer value indexes
 * a serialized difficulty list, and that entry is asked for its value at the level. The enum's
 * order therefore has to match the list's order. Ring size is the exception: it comes from fixed
 * level thresholds.
 */
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

public enum DifficultyTypes
{
	Ring,
	Obstacle0,
	Obstacle1,
	Obstacle2,
	Obstacle3,
	Obstacle4,
	RingMovementSpeed,
	BallSpeed,
	RingMovement,
    Curvature,
	RingSize,
	RingsNecessary
}

public class GameDifficultyHandler : MonoSingleton<GameDifficultyHandler>
{
	[SerializeField]
	private ReorderableBaseDifficultyScript difficulties;

	private void Awake()
	{
	}

    public static float RingDifficulty(int currentLevel)
	{
		return Instance.GetDifficulty(DifficultyTypes.Ring).GetValue(currentLevel);
	}

	public static int[] ObstacleProbabilityList(int currentLevel)
	{
		// Each value is scaled by 100 and floored, so 0.257 becomes 25.
		return new int[] {
			Mathf.FloorToInt(Instance.GetDifficulty(DifficultyTypes.Obstacle0).GetValue(currentLevel) * 100),
			Mathf.FloorToInt(Instance.GetDifficulty(DifficultyTypes.Obstacle1).GetValue(currentLevel) * 100),
			Mathf.FloorToInt(Instance.GetDifficulty(DifficultyTypes.Obstacle2).GetValue(currentLevel) * 100),
			Mathf.FloorToInt(Instance.GetDifficulty(DifficultyTypes.Obstacle3).GetValue(currentLevel) * 100),
			Mathf.FloorToInt(Instance.GetDifficulty(DifficultyTypes.Obstacle4).GetValue(currentLevel) * 100)
        };
	}

	public static float RingMovementSpeed(int currentLevel)
	{
        return Instance.GetDifficulty(DifficultyTypes.RingMovementSpeed).GetValue(currentLevel);
	}

    public static float BallSpeed(int currentLevel)
	{
        return Instance.GetDifficulty(DifficultyTypes.BallSpeed).GetValue(currentLevel);
	}

	public static float RingMovement(int currentLevel)
	{
        return Instance.GetDifficulty(DifficultyTypes.RingMovement).GetValue(currentLevel);
	}

    public static float Curvature(int currentLevel)
	{
        return Instance.GetDifficulty(DifficultyTypes.Curvature).GetValue(currentLevel);
	}

	public static int RingsNecessary(int currentLevel)
	{
        // The cast truncates, so 4.9 gives 4.
        return (int)Instance.GetDifficulty(DifficultyTypes.RingsNecessary).GetValue(currentLevel);
	}

	/// <summary>
	/// Returns null when the list is shorter than the enum index, and the static callers then throw
	/// on GetValue.
	/// </summary>
	BaseDifficultyScript GetDifficulty(DifficultyTypes type)
	{
		BaseDifficultyScript difficulty = null;

		if ((int)type < difficulties.List.Count)
		{
			difficulty = difficulties[(int)type];
		}

		return difficulty;
	}

	public static Vector3 RingSize(int currentLevel)
	{
		// Levels 0 to 9 give 1.5, 10 to 29 give 1.25, and 30 onward give 1.
		if (currentLevel < 10)
		{
			return Vector3.one * 1.5f;
		}
		else if (currentLevel < 30)
		{
			return Vector3.one * 1.25f;
		}
		else
		{
			return Vector3.one;
		}
	}
}
