/*
 * Points a hand at one UI element at a time and lifts that element out of its layout so it draws
 * above this popup. ShowHand brings the popup in and, one frame later, restores any previous
 * element before highlighting the new one and placing the hand on it. Close restores the element
 * and moves the popup out. The element, its parent and its sibling index are remembered so it can
 * return to its old place.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 提供特展用頁面特殊教學
/// </summary>
public class PopupSpecialTutorial : Popup
{
    [SerializeField]
    Animator _handAnimator;

    [SerializeField]
    Transform _handConTrans;

    public bool isLotteryTutorialDoing = false;
    public bool isBookTutorialDoing = false;

    Transform _lastHighlightHomeTrans = null;
    int _lastHighlightHomeSibling = 0;
    Transform _lastHighlightTrans = null;

    #region singleton
    /// <summary>
    /// Awake stores the most recently awakened instance here.
    /// </summary>
    static PopupSpecialTutorial _instance = null;
    public static PopupSpecialTutorial Instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }
    #endregion

    public void ShowHand(GameObject go, Vector3 offset)
    {
        // Repeated calls for the element that is already highlighted do nothing.
        if (go.transform == _lastHighlightTrans)
            return;
        MoveInScreen();
        StartCoroutine(_DelayShowHand(go, offset));
    }

    IEnumerator _DelayShowHand(GameObject go, Vector3 offset)
    {
        // Yielding a plain value makes Unity wait one frame before the highlight moves.
        yield return 2;
        _UnHighlightTrans();
        _HighlightTrans(go.transform);
        // The hand is first placed at the target's world position, then the offset is added in the
        // hand container's local space.
        _handConTrans.position = go.transform.position;
        _handConTrans.localPosition += offset;

    }

    public void Close()
    {
        _UnHighlightTrans();
        MoveOutScreen();
    }

    void _HighlightTrans(Transform trans)
    {

        if (trans != null)
        {
            _lastHighlightTrans = trans;
            _lastHighlightHomeTrans = trans.parent;
            _lastHighlightHomeSibling = trans.GetSiblingIndex();

            // The home LayoutGroup is disabled while the element is away, so the remaining
            // children are not rearranged. It is re-enabled on restore.
            var layoutGroup = _lastHighlightHomeTrans.GetComponent<LayoutGroup>();
            if (layoutGroup != null)
            {
                layoutGroup.enabled = false;
            }


            // As the last child of this popup's parent, the element is drawn after, and so above,
            // the popup.
            trans.SetParent(this.transform.parent);
            trans.SetAsLastSibling();
        }
    }

    void _UnHighlightTrans()
    {
        if (_lastHighlightTrans != null && _lastHighlightHomeTrans != null)
        {
            _lastHighlightTrans.SetParent(_lastHighlightHomeTrans);
            _lastHighlightTrans.SetSiblingIndex(_lastHighlightHomeSibling);

            var layoutGroup = _lastHighlightHomeTrans.GetComponent<LayoutGroup>();
            if (layoutGroup != null)
            {
                layoutGroup.enabled = true;
            }

            _lastHighlightTrans = null;
            _lastHighlightHomeTrans = null;
            _lastHighlightHomeSibling = 0;
        }
    }
}
