/*
 * A pooled obstacle whose init and cleanup hooks do nothing on reuse.
 */
using GarnoNo;
using UnityEngine;

public class ObstaclePoolable : PoolableObject
{
    #region POOLABLE_OBJECT_FUNCTIONS
    public override void Init()
    {
    }

    public override void CleanUp()
    {
    }
	#endregion
}
