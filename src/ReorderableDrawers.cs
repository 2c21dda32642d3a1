using UnityEngine;
using UnityEngine.Audio;
using GarnoNo;

/// These classes are here to make it easier to apply
/// the ReorderableDrawer. If you want to use that drawer
/// to display a list of your own type, you can just copy
/// what I did here. Actually, all you would need to do
/// is just copy one of these and rename the class to
/// something appropriate for your object type.

[System.Serializable]
public class ReorderableList_AudioClip : ReorderableList<AudioClip> { }

/// <summary>
/// Each closed generic subclass is marked Serializable so Unity can serialize and draw it, which an
/// open generic type cannot be.
/// </summary>
[System.Serializable]
public class ReorderableList_AudioMixerGroup : ReorderableList<AudioMixerGroup> { }

[System.Serializable]
public class ReorderableBaseDifficultyScript : ReorderableList<BaseDifficultyScript> { }

[System.Serializable]
public class ReorderableLevelSetup : ReorderableList<LevelSetup> { }
