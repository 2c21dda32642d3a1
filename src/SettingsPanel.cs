/*
 * Runs a small slide-out settings strip. OnSettingsButtonTap switches between Open and Close,
 * which use iTween to tween the background width and the two button sizes with staggered delays
 * and to rotate the settings button. The settings button is made non-interactable when each
 * animation starts, and OnAnimationComplete enables it again. OnAnimationComplete is the rotation
 * tween's completion callback, and after a close it also hides the two buttons. The haptic and
 * sound buttons flip RubyHapticManager.IsDisabled and SoundManager.Mute.
 */
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
public class SettingsPanel : RGMonoBehaviour
{
    [SerializeField]
    private RectTransform background;
    [SerializeField]
    private RectTransform gameCenterButton;
    [SerializeField]
    private RectTransform hapticButton;
    [SerializeField]
    private Button settingsButton;
    [SerializeField]
    private Button hapticUIButton;

    /// <summary>
    /// Target state of the latest toggle, set when an animation starts; OnAnimationComplete reads
    /// it to decide whether to hide the buttons.
    /// </summary>
    private bool isOpen;

    /// <summary>
    /// The setting SoundManager.Mute keeps, so it holds across scene loads.
    /// </summary>
    public bool IsSoundDisabled
    {
        get
        {
            return SoundManager.Mute;
        }

        set
        {
            SoundManager.Mute = value;
        }
    }

    private void Start()
    {
        isOpen = false;
    }

    private void Open()
    {
        isOpen = true;
        // Blocks further taps until the 0.3-second rotation, the longest tween in either
        // direction, calls OnAnimationComplete.
        settingsButton.interactable = false;
        iTween.Stop(gameObject);
        // onupdatetarget sends each tweened value to the named method on this object, which writes
        // it into sizeDelta; the background's height is kept and only its width changes.
        iTween.ValueTo(background.gameObject,
            iTween.Hash(
                "from", background.sizeDelta,
                "to", new Vector2(189, background.sizeDelta.y),
                "time", 0.2f,
                "easetype", iTween.EaseType.easeOutBack,
                "onupdate", "OnBackgroundSizeUpdate",
                "onupdatetarget", gameObject
            ));

        // Each button is activated before it grows; on open the game-center button starts after
        // 0.05 s and the haptic button after 0.1 s.
        gameCenterButton.gameObject.SetActive(true);
        iTween.ValueTo(gameCenterButton.gameObject,
           iTween.Hash(
               "from", gameCenterButton.sizeDelta,
               "to", new Vector2(52, 53),
               "time", 0.15f,
               "delay", 0.05f,
               "easetype", iTween.EaseType.easeOutBack,
               "onupdate", "OnSoundButtonSizeUpdate",
               "onupdatetarget", gameObject
           ));

        hapticButton.gameObject.SetActive(true);
        iTween.ValueTo(hapticButton.gameObject,
           iTween.Hash(
               "from", hapticButton.sizeDelta,
               "to", new Vector2(52, 51),
               "time", 0.15f,
               "delay", 0.1f,
               "easetype", iTween.EaseType.easeOutBack,
               "onupdate", "OnHapticButtonSizeUpdate",
               "onupdatetarget", gameObject
           ));

        iTween.RotateTo(settingsButton.gameObject,
            iTween.Hash(
                "z", -45,
                "time", 0.3f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnAnimationComplete",
                "oncompletetarget", gameObject
                ));
        // Sets the toggle's IsActive to true when haptics are enabled, so its look matches the
        // setting each time the panel opens.
        hapticButton.GetComponent<Animator>().SetBool("IsActive", !RubyHapticManager.IsDisabled);
    }

    private void Close()
    {
        isOpen = false;
        settingsButton.interactable = false;
        iTween.Stop(gameObject);
        iTween.ValueTo(background.gameObject,
            iTween.Hash(
                "from", background.sizeDelta,
                "to", new Vector2(0, background.sizeDelta.y),
                "time", 0.25f,
                "easetype", iTween.EaseType.easeInBack,
                "onupdate", "OnBackgroundSizeUpdate",
                "onupdatetarget", gameObject
            ));

        // Closing reverses the stagger: the haptic button shrinks first, then the game-center
        // button, and both stay active until OnAnimationComplete hides them.
        iTween.ValueTo(gameCenterButton.gameObject,
           iTween.Hash(
               "from", gameCenterButton.sizeDelta,
               "to", new Vector2(0, 0),
               "time", 0.15f,
               "delay", 0.1f,
               "easetype", iTween.EaseType.easeInBack,
               "onupdate", "OnSoundButtonSizeUpdate",
               "onupdatetarget", gameObject
           ));

        iTween.ValueTo(hapticButton.gameObject,
           iTween.Hash(
               "from", hapticButton.sizeDelta,
               "to", new Vector2(0, 0),
               "time", 0.15f,
               "delay", 0.05f,
               "easetype", iTween.EaseType.easeInBack,
               "onupdate", "OnHapticButtonSizeUpdate",
               "onupdatetarget", gameObject
           ));

        iTween.RotateTo(settingsButton.gameObject,
            iTween.Hash(
                "z", 0,
                "time", 0.3f,
                "easetype", iTween.EaseType.easeOutBack,
                "oncomplete", "OnAnimationComplete",
                "oncompletetarget", gameObject
                ));
    }

    /// <summary>
    /// Size callback for gameCenterButton; the Hash strings refer to these methods by name, so
    /// renaming one breaks its tween.
    /// </summary>
    void OnSoundButtonSizeUpdate(Vector2 value)
    {
        gameCenterButton.sizeDelta = value;
    }

    void OnHapticButtonSizeUpdate(Vector2 value)
    {
        hapticButton.sizeDelta = value;
    }

    void OnBackgroundSizeUpdate(Vector2 value)
    {
        background.sizeDelta = value;
    }

    /// <summary>
    /// Runs once per Open or Close; it hides the buttons only if the panel ended up closed, then
    /// lets the settings button take taps again.
    /// </summary>
    public void OnAnimationComplete()
    {
        if (!isOpen)
        {
            hapticButton.gameObject.SetActive(false);
            gameCenterButton.gameObject.SetActive(false);
        }

        settingsButton.interactable = true;
    }

    public void OnSettingsButtonTap()
    {
        if (isOpen)
        {
            Close();
            return;
        }
        Open();
    }

    public void OnHapticButtonTap()
    {
        // Flips the haptic setting and updates the toggle's animator, where IsActive true means
        // haptics are on.
        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;
        hapticButton.GetComponent<Animator>().SetBool("IsActive", !RubyHapticManager.IsDisabled);
    }

    public void OnMusicButtonTap()
    {
        // Goes through IsSoundDisabled, so SoundManager.Mute stores the change and updates the
        // listener volume.
        IsSoundDisabled = !IsSoundDisabled;
    }
}
