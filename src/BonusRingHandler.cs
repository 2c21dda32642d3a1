/*
 * Holds a LevelUpRingPoolable reference for other components to read.
 */
using UnityEngine;
using GarnoNo;

public class BonusRingHandler : RGMonoBehaviour {

	public LevelUpRingPoolable Ring;

}
