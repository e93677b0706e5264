/*
 * Base for popups: shows or hides a main child group, tracks visibility in IsShow, and wraps
 * listener registration for buttons.
 */
using UnityEngine;

public class Popup : MonoBehaviour
{
    public bool IsShow { get; protected set; }
    [SerializeField]
    private GameObject MainGroup;
    [SerializeField]
    protected RectTransform ThisRectTransform;

    /// <summary>
    /// The Add*Event helpers return without registering when the button or delegate is null, so
    /// unassigned inspector fields do not throw here.
    /// </summary>
    protected void AddClickEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        if (button == null || voidDelegate == null)
        {
            return;
        }
        EventTriggerListener.Get(button).onClick += voidDelegate;
    }

    protected void AddDownEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        if (button == null || voidDelegate == null)
        {
            return;
        }
        EventTriggerListener.Get(button).onDown += voidDelegate;
    }

    protected void AddUpEvent(GameObject button, EventTriggerListener.VoidDelegate voidDelegate)
    {
        if (button == null || voidDelegate == null)
        {
            return;
        }
        EventTriggerListener.Get(button).onUp += voidDelegate;
    }

    /// <summary>
    /// Needs MainGroup assigned, unlike MoveOutScreen; moving to last sibling makes the popup
    /// render above its siblings.
    /// </summary>
    protected void MoveInScreen()
    {
        MainGroup.SetActive(true);
        ThisRectTransform.SetAsLastSibling();
        IsShow = true;
    }

    protected void MoveOutScreen()
    {
        // Falls back to the first child when MainGroup was not set in the inspector.
        if (MainGroup == null)
        {
            MainGroup = transform.GetChild(0).gameObject;
        }
        MainGroup.SetActive(false);
        IsShow = false;
    }

    public void ClosePage()
    {
        MoveOutScreen();
    }
}
