/*
 * Provides a concrete, serializable ReorderableList of BallType.
 */
using UnityEngine;
using GarnoNo;
using System;

[Serializable]
public class BallTypeReorderable : ReorderableList<BallType>  {


}
