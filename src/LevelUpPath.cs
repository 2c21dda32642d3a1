/*
 * Pairs a movement path with the bonus rings placed along it; GenerateRings takes rings from the
 * object pooler and CleanUp deactivates them.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelUpPath
{
	public MovementPath Path;

	public List<LevelUpRingPoolable> Rings;

	public LevelUpPath()
	{
		Rings = new List<LevelUpRingPoolable>();
		Path = new MovementPath();
	}

	public void CleanUp()
	{
		foreach (LevelUpRingPoolable ring in Rings)
		{
			ring.Deactivate();
		}
	}

	public void GenerateRings()
	{
		float delay = 0f;
		float delayGap = 0.1f;
		// Skips eight nodes at each end and uses odd indices only: with 30 nodes, rings land on
		// nodes 9, 11, ..., 19, six in all; 18 or fewer nodes give none.
		for (int i = 8; i < Path.PathPositionNodes.Count - 1 - 8; i++)
		{
			if (i % 2 != 0)
			{
				LevelUpRingPoolable pooledObject = GarnoNo.MonoSingleton<GarnoNo.ObjectPooler>.Instance.GetPooledObject<LevelUpRingPoolable>();
				Vector3 position = Path.PathPositionNodes[i];
				Quaternion rotation = Path.PathRotationNodes[i];
				// Offset is in the node's own frame: sideways by the ball's X position and 0.5 up.
				pooledObject.transform.position = position + (Vector3)(Matrix4x4.Rotate(rotation) * (Vector3.right * GarnoNo.MonoSingleton<GameManager>.Instance.BallXPos + Vector3.up * 0.5f));
				pooledObject.transform.rotation = rotation;
				Rings.Add(pooledObject);
				pooledObject.Initialize(delay);
				delay += delayGap;
			}
		}
	}
}
