/*
 * Sets the reference resolution of three canvas scalers from the screen's height-to-width ratio at
 * startup, so tall screens get a taller layout basis. Screens with a ratio below 2 keep the values
 * set in the inspector.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class FixDpi : MonoBehaviour
{
    [SerializeField]
    private CanvasScaler CanvasScaler1;
    [SerializeField]
    private CanvasScaler CanvasScaler2;
    [SerializeField]
    private CanvasScaler CanvasScaler3;
    [SerializeField]
    private RectTransform RectTransformTopCenterGroup;

    // Use this for initialization
    void Start()
    {
        // The ratio is rounded to two decimals so the exact match below can succeed; for example,
        // 2436 by 1125 gives 2.1653, which rounds to 2.17.
        float ratio = (float)Math.Round((float)Screen.height / Screen.width, 2);
        Debug.Log(ratio);
        if (ratio == 2.17f)
        {
            // Only on the 2.17 ratio is the top-centre group also lowered by 100 units.
            RectTransformTopCenterGroup.anchoredPosition -= Vector2.up * 100;
            CanvasScaler1.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
            CanvasScaler2.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
            CanvasScaler3.referenceResolution = Vector2.right * 1125 + Vector2.up * 2436;
        }
        else if (ratio >= 2)
        {
            CanvasScaler1.referenceResolution = Vector2.right * 1440 + Vector2.up * 2560;
            CanvasScaler2.referenceResolution = Vector2.right * 1440 + Vector2.up * 2560;
            CanvasScaler3.referenceResolution = Vector2.right * 1440 + Vector2.up * 2560;
        }
    }
}
