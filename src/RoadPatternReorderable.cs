/*
 * Gives ReorderableList<RoadPattern> a non-generic serializable type so Unity can store it and
 * show it in the inspector.
 */
using GarnoNo;
using System;
using UnityEngine;

[Serializable]
public class RoadPatternReorderable : ReorderableList<RoadPattern>
{
}
