/*
 * Asset with one level's colors plus a TimeSpeed value that defaults to 1.
 */
using UnityEngine;

public class LevelSetup : ScriptableObject
{
	public Color BackgroundColor;

	public Color BallColor;

	public Color RoadColor;

	public Color TopBarColor;

	public Color TopBarColor2;

	public Color RingColor;

	public float TimeSpeed = 1f;
}
