/*
 * When a pointer is released over this selectable while it is interactable and active, asks
 * GameManager to block input for 0.2 seconds; the Selectable is fetched lazily and cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Selectable))]
public class InputDisabler : GarnoNo.RGMonoBehaviour, IPointerUpHandler
{
    Selectable _selectable;
    Selectable selectable
    {
        get
        {
            if (_selectable == null)
                _selectable = GetComponent<Selectable>();
            return _selectable;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if(selectable.interactable && gameObject.activeInHierarchy)
        GameManager.Instance.DisableInputForAWhile(0.2f);
    }
}
