/*
 * At start, replaces each original background's sprite with the event sprite at the same index, so
 * newYearBackgroundsSprite needs at least as many entries as originalBackgrounds.
 */
using UnityEngine;

public class PrironorActivityManager : MonoBehaviour
{
    public GameObject[] originalBackgrounds;//存储原图片的背景 
    public GameObject activityBackground;//存储活动图片的背景
    public Camera camera;
    public Sprite[] newYearBackgroundsSprite;//活动期间的背景图片
    public Color backgroundColor;//活动期间顶部的标题条颜色

    // Use this for initialization
    void Start()
    {
        //显示背景资源
        for (int i = 0; i < originalBackgrounds.Length; i++)
        {
            originalBackgrounds[i].GetComponent<SpriteRenderer>().sprite = newYearBackgroundsSprite[i];
        }
    }
}
