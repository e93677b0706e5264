/*
 * Slot-machine popup that rewards ornaments from a ready box. Showing it clears earlier results
 * and runs a free spin at once; after that spin a second, ad-paid spin may be offered. Each spin
 * animates for 1.7 seconds, then picks a random upgradable ornament and records its id. Nothing is
 * granted until the popup closes: _CloseSlotBox then gives one of each recorded ornament, destroys
 * the box object if anything was won, and counts a daily open-box task either way.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupOrnamentSlotBox : Popup
{
    [SerializeField]
    Text _txtContent;
    [SerializeField]
    Image _imgIcon;
    [SerializeField]
    Text _txtName;
    [SerializeField]
    Animator _slotAnimator;
    [SerializeField]
    GameObject _btnPlay;
    [SerializeField]
    GameObject _conReward;
    [SerializeField]
    GameObject _conSlot;
    [SerializeField]
    GameObject _btnClose;
    [SerializeField]
    GameObject _fxOpenBox;
    [SerializeField]
    Image _imgRare;

    /// <summary>
    /// _isPlaying blocks closing during a spin; _isFirstSpin limits the extra-spin offer to the
    /// result of the first spin.
    /// </summary>
    GameObject _readyBox;
    bool _isPlaying;
    bool _isFirstSpin;

    /// <summary>
    /// Ornaments won in this showing, pending until close.
    /// </summary>
    List<int> _ornamentIds = new List<int>();

    void Start()
    {
        EventTriggerListener.Get(_btnPlay).onClick += _OnClickBtnPlay;
        EventTriggerListener.Get(_btnClose).onClick += _OnClickBtnClose;
    }

    void _OnClickBtnClose(GameObject go)
    {
        if (_isPlaying)
        {
            return;
        }
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        _CloseSlotBox();
    }

    void _OnClickBtnPlay(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            PrironorSDKController.GetInstance().ShowAlert(null);
            return;
        }
        // Ad slot 2 pays for the extra spin; the spin only starts after the ad reports onAdClosed.
        bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(2);
        if (isAdReady)
        {
            PrironorAdController.GetInstance().ShowVideoAd(2, (status, blockId, msg) => {
                if (status == AdCallBackStatus.onAdClosed)
                {
                    StartCoroutine(_PlaySlot());
                    Debug.Log("PopupSlotBox play video success");
                }
                else
                {
                    Debug.Log("Play erro:blockId==" + blockId + "+Status==+Msg==" + msg);
                }
            });
        }
    }

    public void ShowSlotBox(GameObject readyBox)
    {
        MoveInScreen();
        _ornamentIds.Clear();
        _readyBox = readyBox;
        _isFirstSpin = true;
        StartCoroutine(_PlaySlot());
    }

    /// <summary>
    /// Close and play buttons are hidden before the wait and the close button returns only after
    /// it, so the spin cannot be interrupted through them.
    /// </summary>
    IEnumerator _PlaySlot()
    {
        _isPlaying = true;
        _UpdateContentBeforeSpin();
        _slotAnimator.SetBool("Spin", true);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStart);
        yield return new WaitForSeconds(1.7f);
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.SpinStop);
        _UpdateContentAfterSpin();
        _slotAnimator.SetBool("Spin", false);
        _isPlaying = false;
    }

    void _UpdateContentBeforeSpin()
    {
        _imgIcon.enabled = false;
        _txtName.text = HLocalizationManager.Localize("ornament_reward_building");
        _txtContent.text = string.Empty;
        _btnClose.SetActive(false);
        _btnPlay.SetActive(false);
        _conReward.SetActive(false);
        _conSlot.SetActive(true);
        _imgRare.enabled = false;
    }

    void _UpdateContentAfterSpin()
    {
        // An id of 0 or less means no ornament could be picked: the icon stays hidden and nothing
        // is recorded, though the reward panel still shows.
        int id = Singleton<OrnamentManager>.Instance.RandomCanUpgradeOrnament();
        if (id > 0)
        {
            var data = Singleton<OrnamentManager>.Instance.GetOrnament(id);
            _imgIcon.sprite = SingletonMono<AllCatSprite>.Instance.GetOrnamentIconSprite(data.icon);
            _imgIcon.enabled = true;
            _txtName.text = data.name;
            _imgRare.enabled = data.rare > 0;
            _ornamentIds.Add(id);
        }
        _btnClose.SetActive(true);
        _conReward.SetActive(true);
        _conSlot.SetActive(false);
        bool isAdReady = PrironorAdController.GetInstance().IsVideoAdReady(2);
        // The extra spin is offered only on the first result, with a ready ad and room for more
        // ornaments; since _isFirstSpin is cleared afterwards, a showing has at most two spins.
        if (_isFirstSpin && isAdReady && _IsCanReceiveMore(id))
        {
            _btnPlay.SetActive(true);
            _txtContent.text = HLocalizationManager.Localize("ornament_reward_more");
        }
        else
        {
            _btnPlay.SetActive(false);
            _txtContent.text = string.Empty;
        }
        _isFirstSpin = false;
    }

    /// <summary>
    /// Caps come from summing LevelCountMap over the first MaxLevelByRare(0) entries for normal
    /// ornaments and MaxLevelByRare(1) for rare ones, e.g. entries 1, 2, 3 give a cap of 6.
    /// Ornaments whose catId exceeds the saved max level are skipped. Any remaining ornament not
    /// yet owned allows more; the just-won one needs totalCount below cap minus 1, because its
    /// pending reward is not yet counted, so with cap 6 a count of 5 rules it out.
    /// </summary>
    bool _IsCanReceiveMore(int id)
    {
        int maxCountNormal = 0;
        int maxCountRare = 0;
        for (int i = 0; i < Singleton<OrnamentManager>.Instance.MaxLevelByRare(0); i++)
        {
            maxCountNormal += OrnamentManager.LevelCountMap[i];
        }
        for (int i = 0; i < Singleton<OrnamentManager>.Instance.MaxLevelByRare(1); i++)
        {
            maxCountRare += OrnamentManager.LevelCountMap[i];
        }

        List<int> ids = Singleton<OrnamentManager>.Instance.ornamentIds;
        for (int i = 0; i < ids.Count; i++)
        {
            if (Singleton<OrnamentManager>.Instance.GetOrnament(ids[i]).catId > PlayerPrefsManager.MaxLevel)
            {
                continue;
            }
            int maxCount = Singleton<OrnamentManager>.Instance.GetOrnament(ids[i]).rare > 0 ? maxCountRare : maxCountNormal;
            OwnedOrnament owned = Singleton<OrnamentManager>.Instance.GetOwnedOrnament(ids[i]);
            if (owned == null)
            {
                return true;
            }
            else if (owned.id == id && owned.totalCount < maxCount - 1)
            {
                return true;
            }
            else if (owned.id != id && owned.totalCount < maxCount)
            {
                return true;
            }
        }
        return false;
    }

    void _CloseSlotBox()
    {
        MoveOutScreen();
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);
        if (_ornamentIds.Count > 0)
        {
            for (int i = 0; i < _ornamentIds.Count; i++)
            {
                Singleton<OrnamentManager>.Instance.ReceiveOrnament(_ornamentIds[i], 1);
            }
            if (_readyBox != null)
            {
                Destroy(_readyBox);
            }
        }
        Singleton<HDailyTaskManager>.Instance.IncProgress(HDailyTaskManager.Type.OpenBox, 0);
    }
}
