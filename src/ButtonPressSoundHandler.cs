/*
 * Gives the Selectable on this object a light haptic pulse and a click sound on pointer down, but
 * only while it is interactable and active in the hierarchy. The pointer-up handler checks the
 * same conditions plus playPointerUpSound.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GarnoNo;
using GarnoNo.Haptic;


[RequireComponent(typeof(Selectable))]
public class ButtonPressSoundHandler : RGMonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    [SerializeField]
    private bool playPointerUpSound = true;

    private Selectable _selectable;
    private Selectable selectable
    {
        // Looked up on first use and then cached; RequireComponent keeps a Selectable on the
        // object.
        get { return _selectable ?? (_selectable = GetComponent<Selectable>()); }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (selectable.interactable && gameObject.activeInHierarchy)
        {
            RubyHapticManager.Haptic (HapticTypes.LightImpact);
            SoundManager.PlaySound (AudioTypes.ButtonClick, 2f);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (selectable.interactable && gameObject.activeInHierarchy)
        {
            if (playPointerUpSound)
            {
                
            }
        }
    }
}
