/*
 * Central access point for the scene's popups. Each popup component is wired in through a
 * serialized field, and other code opens it through a Show method here; most of these forward to
 * one call on that component, sometimes after playing a sound. Start gathers the fixed popups into
 * PopupList, and RegisterHPopup adds name-addressed HPopup instances to both PopupList and
 * _hPopups at run time. HasOtherPageShow scans PopupList to tell whether anything is open.
 * CloseAllPage closes the fixed popups field by field and then every registered HPopup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupManager : SingletonMono<PopupManager>
{
    [SerializeField] private PopupOption PopupOptionScript;
    [SerializeField] private PopupPhotoBook PopupPhotoBookScript;
    [SerializeField] private PopupSharePhoto PopupSharePhotoScript;
    [SerializeField] private PopupShop PopupShopScript;
    [SerializeField] private PopupShopTips PopupShopTipsScript;
    [SerializeField] private PopupAchievement PopupAchievementScript;
    [SerializeField] private PopupUpgradeBox PopupUpgradeBoxScript;
    [SerializeField] private PopupDoubleMoney PopupDoubleMoneyScript;
    [SerializeField] private PopupNewCat PopupNewCatScript;
    [SerializeField] private PopupBackEarn PopupBackEarnScript;
    [SerializeField] private PopupBackEarnDoubleTips PopupBackEarnDoubleTipsScript;
    [SerializeField] private PopupSlotBox PopupSlotBoxScript;
    [SerializeField] private PopupRateUs PopupRateUsScript;
    [SerializeField] private PopupQuitGame PopupQuitGameScript;
    [SerializeField] private PopupLoading PopupLoadingScript;
    [SerializeField] private PopupTips Popup2XMoneyActiveScript;
    [SerializeField] private PopupTips PopupNotEnoughLandScript;
    [SerializeField] private PopupTips PopupNewLandScript;
    [SerializeField] private PopupTips PopupNoMoreMoveScript;
    [SerializeField] private PopupTutorial PopupTutorialScript;
    [SerializeField] private PopupLuckyDraw PopupLuckyDrawScript;
    [SerializeField] private PopupLDShareImage PopupLDShareScript;
    [SerializeField] private PopupOrnamentBook _popupOrnametnBookScript;
    [SerializeField] private PopupOrnamentInfo _popupOrnamentInfoScript;
    [SerializeField] private PopupOrnamentSlotBox _popupOrnamentSlotBoxScript;
    [SerializeField] private PopupAlertTips _popupAlertTipsScript;
    [SerializeField] private PopupBackgroundBox _popupBackgroundBox;
    [SerializeField] private PopupAutoCombine _popupAutoCombine;
    /// <summary>
    /// Gives callers read-only access to the auto-combine component itself, beyond the
    /// ShowPopupAutoCombine call below.
    /// </summary>
    public PopupAutoCombine popupAutoCombine {
        get {
            return _popupAutoCombine;
        }
    }
    /// <summary>
    /// Holds every popup that counts toward HasOtherPageShow. It stays empty until Start runs, so a
    /// check made before then only sees HPopups that were already registered.
    /// </summary>
    List<Popup> PopupList = new List<Popup>();
    /// <summary>
    /// Holds HPopups that are looked up by popupName. ShowHPopup and IsHPopupShown take the first
    /// match, so a name registered twice resolves to the earlier instance.
    /// </summary>
    private List<HPopup> _hPopups = new List<HPopup>();
    /// <summary>
    /// Fills PopupList in Unity's Start. An unassigned field adds a null entry, which
    /// HasOtherPageShow skips.
    /// </summary>
    private void Start()
    {
        PopupList.Add(PopupOptionScript);
        PopupList.Add(PopupPhotoBookScript);
        PopupList.Add(PopupSharePhotoScript);
        PopupList.Add(PopupShopScript);
        PopupList.Add(PopupShopTipsScript);
        PopupList.Add(PopupAchievementScript);
        PopupList.Add(PopupUpgradeBoxScript);
        PopupList.Add(PopupDoubleMoneyScript);
        PopupList.Add(PopupNewCatScript);
        PopupList.Add(PopupBackEarnScript);
        PopupList.Add(PopupBackEarnDoubleTipsScript);
        PopupList.Add(PopupSlotBoxScript);
        PopupList.Add(PopupRateUsScript);
        PopupList.Add(PopupQuitGameScript);
        PopupList.Add(PopupLoadingScript);
        PopupList.Add(Popup2XMoneyActiveScript);
        PopupList.Add(PopupNotEnoughLandScript);
        PopupList.Add(PopupNewLandScript);
        PopupList.Add(PopupNoMoreMoveScript);
        PopupList.Add(PopupTutorialScript);
        PopupList.Add(PopupLuckyDrawScript);
        PopupList.Add(PopupLDShareScript);
        PopupList.Add(_popupOrnametnBookScript);
        PopupList.Add(_popupOrnamentInfoScript);
        PopupList.Add(_popupOrnamentSlotBoxScript);
        PopupList.Add(_popupAlertTipsScript);
        PopupList.Add(_popupBackgroundBox);
        PopupList.Add(_popupAutoCombine);
    }
    /// <summary>
    /// Closes each fixed popup by its field, then each registered HPopup. The loading and tutorial
    /// popups are not in this sequence, so a loading screen or a tutorial step stays up after this
    /// call.
    /// </summary>
    public void CloseAllPage()
    {
        PopupOptionScript.ClosePage();
        PopupPhotoBookScript.ClosePage();
        PopupSharePhotoScript.ClosePage();
        PopupShopScript.ClosePage();
        PopupShopTipsScript.ClosePage();
        PopupAchievementScript.ClosePage();
        PopupUpgradeBoxScript.ClosePage();
        PopupDoubleMoneyScript.ClosePage();
        PopupNewCatScript.ClosePage();
        PopupBackEarnScript.ClosePage();
        PopupBackEarnDoubleTipsScript.ClosePage();
        PopupSlotBoxScript.ClosePage();
        PopupRateUsScript.ClosePage();
        PopupQuitGameScript.ClosePage();
        Popup2XMoneyActiveScript.ClosePage();
        PopupNotEnoughLandScript.ClosePage();
        PopupNewLandScript.ClosePage();
        PopupNoMoreMoveScript.ClosePage();
        PopupLuckyDrawScript.ClosePage();
        PopupLDShareScript.ClosePage();
        _popupOrnametnBookScript.ClosePage();
        _popupOrnamentInfoScript.ClosePage();
        _popupOrnamentSlotBoxScript.ClosePage();
        _popupAlertTipsScript.ClosePage();
        _popupBackgroundBox.ClosePage();
        _popupAutoCombine.ClosePage();
        for (int i = 0; i < _hPopups.Count; i++) {
            _hPopups[i].ClosePage();
        }
    }
    /// <summary>
    /// Passing null excludes nothing, because null entries are already skipped, so this reports
    /// whether any popup at all is showing.
    /// </summary>
    public bool HasOtherPageShow()
    {
        return HasOtherPageShow(null);
    }
    /// <summary>
    /// Returns true at the first non-null entry that is showing and is not the given popup. This
    /// lets a popup ask whether anything besides itself is open; for example, the shop passing
    /// itself gets false when only the shop is open.
    /// </summary>
    public bool HasOtherPageShow(Popup popup)
    {
        for (int i = 0; i < PopupList.Count; i++)
        {
            if (PopupList[i] != null && PopupList[i].IsShow && PopupList[i] != popup)
            {
                return true;
            }
        }
        return false;
    }

    public void ShowPopupOption()
    {
        PopupOptionScript.ShowSetting();
    }
    public void ShowPopupPhotoBook()
    {
        PopupPhotoBookScript.ShowPhotoBook();
    }
    public void ShowPopupShop()
    {
        PopupShopScript.ShowShop();
    }
    public void ShowPopupShopTips()
    {
        PopupShopTipsScript.ShowShopTips();
    }
    public void ShowPopupAchievement()
    {
        PopupAchievementScript.ShowAchievement();
    }
    public void ShowPopupSharePhoto(int id)
    {
        PopupSharePhotoScript.ShowSharePhoto(id);
    }
    public void ShowPopupUpgradeBox()
    {
        PopupUpgradeBoxScript.ShowUpgradeBox();
    }
    public void ShowPopupDoubleMoney()
    {
        PopupDoubleMoneyScript.ShowDoubleMoney();
    }
    /// <summary>
    /// Plays the new-cat sound before showing the card. The card itself clamps the id into the
    /// valid level range.
    /// </summary>
    public void ShowPopupNewCat(int id)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        PopupNewCatScript.ShowNewCat(id);
    }

    public void ShowPopupBackEarn(float earn)
    {
        PopupBackEarnScript.ShowBackEarn(earn);
    }

    public void ShowPopupBackEarnDoubleTips(float earn)
    {
        PopupBackEarnDoubleTipsScript.ShowBackEarnTips(earn);
    }
    public void ShowPopupSlotBox(int boxType, Transform targetCatSit, Transform targetBoxSit, GameObject readyBox)
    {
        PopupSlotBoxScript.ShowSlotBox(boxType,targetCatSit,targetBoxSit,readyBox);
    }
    public void ShowPopupRateUs()
    {
        PopupRateUsScript.ShowRateUs();
    }
    public void ShowPopupQuitGame()
    {
        PopupQuitGameScript.ShowQuitGame();
    }
    public void ShowPopupLoading()
    {
        PopupLoadingScript.ShowLoading();
    }
    /// <summary>
    /// Hiding the loading popup goes through HideLoading rather than ClosePage.
    /// </summary>
    public void ClosePopupLoading()
    {
        PopupLoadingScript.HideLoading();
    }
    /// <summary>
    /// These tip popups share the PopupTips type. Passing null supplies no callback to run with the
    /// tip.
    /// </summary>
    public void ShowPopup2XMoneyActive()
    {
        Popup2XMoneyActiveScript.ShowTips(null);
    }
    public void ShowPopupNotEnoughLand()
    {
        PopupNotEnoughLandScript.ShowTips(null);
    }

    public void ShowPopupNewLand()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewStand);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Confetti);
        PopupNewLandScript.ShowTips(null);
    }
    /// <summary>
    /// Passes the tip a callback that removes the lowest buildings through CatObjectGroup.
    /// PopupTips decides when that callback runs.
    /// </summary>
    public void ShowPopupNoMoreMove()
    {
        PopupNoMoreMoveScript.ShowTips(() => SingletonMono<CatObjectGroup>.Instance.RemoveLowest5Building());
    }

    /// <summary>
    /// Maps steps 1 to 5 to their tutorial methods. Any other step number does nothing.
    /// </summary>
    public void ShowPopupTutorial(int step)
    {
        switch (step)
        {
            case 1:
                PopupTutorialScript.ShowTutorialStep1();
                break;
            case 2:
                PopupTutorialScript.ShowTutorialStep2();
                break;
            case 3:
                PopupTutorialScript.ShowTutorialStep3();
                break;
            case 4:
                PopupTutorialScript.ShowTutorialStep4();
                break;
            case 5:
                PopupTutorialScript.ShowTutorialStep5();
                break;
        }
    }

    /// <summary>
    /// Step 4 has its own close call, separate from the step methods above.
    /// </summary>
    public void ClosePopupTutorialStep4()
    {
        PopupTutorialScript.CloseTutorialStep4();
    }

   public void ShowPopupLuckyDraw()
    {
        PopupLuckyDrawScript.ShowLuckyDraw();
    }

    public void ShowPopupLDShareImageHome()
    {
        PopupLDShareScript.ShowShareImageHome();
    }

    public void ClosePopupLDShareImage()
    {
        PopupLDShareScript.ClosePage();
    }

    public void ShowPopupOrnamentInfo(int id) {
        _popupOrnamentInfoScript.ShowOrnamentInfo(id);
    }

    public void ShowPopupOrnamentBook() {
        _popupOrnametnBookScript.ShowOrnamentBook();
    }

    public void ShowPopupOrnamentSlotBox(GameObject readyBox) {
        _popupOrnamentSlotBoxScript.ShowSlotBox(readyBox);
    }

    public void ShowPopupAlertTips(string content, Action callback) {
        _popupAlertTipsScript.ShowTips(content, callback);
    }

    public void ShowPopupBackgroundBox() {
        _popupBackgroundBox.Show();
    }

    public void ShowPopupAutoCombine() {
        _popupAutoCombine.Show();
    }

    /// <summary>
    /// Adds the popup to both lists, so it is closed by CloseAllPage, counted by HasOtherPageShow
    /// and reachable by name. There is no duplicate check.
    /// </summary>
    public void RegisterHPopup(HPopup popup) {
        _hPopups.Add(popup);
        PopupList.Add(popup);
    }
    /// <summary>
    /// Finds the popup by name and passes data through to its Show. An unknown name is silently
    /// ignored.
    /// </summary>
    public void ShowHPopup(string popupName, object data = null) {
        HPopup targetPopup = _hPopups.Find(it => it.popupName == popupName);
        if (targetPopup != null){
            targetPopup.Show(data);
        }
    }

    /// <summary>
    /// Returns false both for a hidden popup and for a name that was never registered.
    /// </summary>
    public bool IsHPopupShown(string popupName) {
        HPopup targetPopup = _hPopups.Find(it => it.popupName == popupName);
        if (targetPopup != null){
            return targetPopup.IsShow;
        }
        return false;
    }
}
