using System;

namespace GarnoNo.Upgrade
{
    /// <summary>
    /// Closed form of the generic list so the upgrade entries can be serialized.
    /// </summary>
    [Serializable]
    public class ReorderableUpgradeList : ReorderableList<UpgradeUserDetail>
    {
    }
}
