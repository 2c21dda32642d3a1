/*
 * Game-specific loading manager that turns off multi-touch before the base initialization runs.
 */
using GarnoNo;
using UnityEngine;

public class SJLoadingManager : LoadingManager
{
    /// <summary>
    /// Because of the as cast, this returns null when the registered LoadingManager is not this
    /// subtype.
    /// </summary>
    public static new SJLoadingManager Instance                     { get { return MonoSingleton<LoadingManager>.Instance as SJLoadingManager; } }

    protected override void Initialize()
    {
        Input.multiTouchEnabled = false;
        base.Initialize();
    }
}
