/*
 * Keeps a button parked just off the left edge of its canvas. Every 90 seconds it slides the
 * button across to the right over 4 seconds, but only if a video ad is ready, the reward popup is
 * closed and the player is past level 2. Clicking the button resets the cycle and opens the
 * floating-reward popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingButton : MonoBehaviour
{
    private const float WAIT_TIME = 90f;

    private const float FLOAT_TIME = 4f;

    private float _time;

    private bool _isFloating;

    private RectTransform _trans;

    private Vector3 _position;

    private Canvas _canvas;

    private RectTransform _transCanvas;

    private Image _imgIcon;

    private void Start()
    {
        _time = 0f;
        _trans = (base.transform as RectTransform);
        _position = _trans.localPosition;
        _canvas = GetComponentInParent<Canvas>();
        _transCanvas = (_canvas.transform as RectTransform);
        EventTriggerListener.Get(base.gameObject).onClick += _OnClick;
    }

    private void _OnClick(GameObject go)
    {
        _InitPosition();
        SingletonMono<PopupManager>.Instance.ShowHPopup(PopupFloatingReward.NAME);
    }

    private void Update()
    {
        _time += Time.deltaTime;
        // Once the pass is over the button goes back off-screen and the wait starts again.
        if (_time > WAIT_TIME + FLOAT_TIME)
        {
            _InitPosition();
        }
        else if (_isFloating)
        {
            _DoFloating();
        }
        else if (_time > WAIT_TIME)
        {
            if (_IsEnable())
            {
                _isFloating = true;
                _DoFloating();
            }
            else
            {
                // If the conditions fail at the 90-second mark, the wait restarts instead of
                // retrying every frame.
                _InitPosition();
            }
        }
    }

    private void _DoFloating()
    {
        // The travel span is canvas width plus button width plus a 10 margin, so the button starts
        // and ends fully off-screen. With a 720 canvas and a 100 button, x runs from -415 to 415
        // and reaches 0 at 92 seconds.
        float num = _transCanvas.sizeDelta.x + _trans.sizeDelta.x + 10f;
        _position.x = Mathf.Lerp(0f - num / 2f, num / 2f, (_time - WAIT_TIME) / FLOAT_TIME);
        _trans.localPosition = _position;
    }

    private void _InitPosition()
    {
        _time = 0f;
        _isFloating = false;
        float num = _transCanvas.sizeDelta.x + _trans.sizeDelta.x + 10f;
        _position.x = (0f - num) / 2f;
        _trans.localPosition = _position;
    }

    private bool _IsEnable()
    {
        return PrironorAdController.GetInstance().IsVideoAdReady(8) && !SingletonMono<PopupManager>.Instance.IsHPopupShown(PopupFloatingReward.NAME) && PlayerPrefsManager.MaxLevel > 2;
    }
}
