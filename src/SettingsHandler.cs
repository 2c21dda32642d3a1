/*
 * Opens a settings popup: each tap instantiates a new copy of the template, hands it to
 * PopupManager to show, then calls its Init.
 */
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable 0649
public class SettingsHandler : RGMonoBehaviour
{
    [SerializeField]
    private PopupSettings settingsPopupTemplate;

    public void OnSettingsTap()
    {
        PopupSettings newPopUp = Instantiate(settingsPopupTemplate);
        MonoSingleton<PopupManager>.Instance.Show(newPopUp);
        newPopUp.Init();
    }
}
