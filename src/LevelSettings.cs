/*
 * Asset that holds the reorderable list of level setups.
 */
using UnityEngine;

public class LevelSettings : ScriptableObject
{
	public ReorderableLevelSetup Levels;
}
