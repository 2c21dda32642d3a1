using GarnoNo.Haptic;
using GarnoNo.Popup;
using UnityEngine;

#pragma warning disable 0649
/// <summary>
/// Sound and vibration switches. Both settings are kept by their owners, SoundManager and
/// RubyHapticManager.
/// </summary>
public class PopupSettings : PopupBase
{
    [SerializeField]
    private Animator soundButton;
    [SerializeField]
    private Animator vibrationButton;

    public void Init()
    {
        soundButton.SetBool("IsActive", !SoundManager.Mute);
        vibrationButton.SetBool("IsActive", !RubyHapticManager.IsDisabled);
    }

    public void OnSoundButtonTap()
    {
        SoundManager.Mute = !SoundManager.Mute;
        Init();
    }

    public void OnVibrationButtonTap()
    {
        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;
        Init();
    }

    public void OnCloseButtonTap()
    {
        Close();
    }
}
