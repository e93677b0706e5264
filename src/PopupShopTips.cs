/*
 * Shows a tip popup whose single button plays a sound, slides the tip out and opens the shop
 * through PopupManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PopupShopTips : Popup
{
    [SerializeField]
    private GameObject ButtonShop;
    [SerializeField]
    private RectTransform RectTransformButtonShop;
    [SerializeField]
    private RectTransform RectTransformRealButtonShop;

    // Use this for initialization
    void Start()
    {
        AddClickEvent(ButtonShop, OnClickEvent);
    }

    public void ShowShopTips()
    {
        MoveInScreen();
        Debug.Log((float)Math.Round((float)Screen.height / Screen.width, 2));
        // Places the tip's button at the world position of the real shop button, so it sits over
        // it.
        RectTransformButtonShop.position = RectTransformRealButtonShop.position;
    }

    void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonShop))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            MoveOutScreen();
            SingletonMono<PopupManager>.Instance.ShowPopupShop();
        }
    }

    

}
