/*
 * Central audio singleton that holds a list of clips, a list of mixer groups and a mute setting
 * saved in PlayerPrefs. Mute's setter stores 1 or 0 and sets the global AudioListener volume, and
 * Start applies the saved value again at launch. PlaySound takes a pooled SoundObject and plays
 * the clip and group stored at the index of the given AudioTypes value.
 */
using UnityEngine;
using GarnoNo;

public class SoundManager : MonoSingleton<SoundManager>
{
    [SerializeField]
    private ReorderableList_AudioClip clips;
    [SerializeField]
    private ReorderableList_AudioMixerGroup groups;

    const string SoundSettingKey = "soundSetting";

    public static bool Mute
    {
        get
        {
            return PlayerPrefs.GetInt(SoundSettingKey, 0) == 1;
        }
        set
        {
            PlayerPrefs.SetInt(SoundSettingKey, value ? 1 : 0);
            AudioListener.volume = value ? 0 : 1;
        }
    }

    private void Awake()
    {
        
    }

    private void Start()
    {
        AudioListener.volume = Mute ? 0 : 1;
    }

    public static void PlaySound(AudioTypes sound,float pitch = 1.0f )    //Don't change signature
    {
        SoundObject so = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<SoundObject>(string.Empty);
        // A reused SoundObject keeps whatever volume its AudioSource last had, so volume is reset
        // to 1 here.
        so.transform.position = MonoSingleton<SoundManager>.Instance.transform.position;
        so.volume = 1.0f;
        so.pitch = pitch;
        // Both lists are indexed by the enum's integer value, so they must follow AudioTypes order
        // and be at least as long.
        so.Play(MonoSingleton<SoundManager>.Instance.clips[(int)sound], MonoSingleton<SoundManager>.Instance.groups[(int)sound]);
    }
}
