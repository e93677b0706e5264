/*
 * Walks a new player through five tutorial steps using the first boxes and cats. Step 1 hides the
 * game's HUD groups and disables SpawnBox. Each click handler spawns or opens a tutorial box and
 * moves the popup out; WaitShow then asks PopupManager for the next step after 0.5 seconds with
 * IsRunTutorial set, and steps 2 to 4 clear that flag again when shown. Step 4 has no click
 * handler here and is dismissed through CloseTutorialStep4. Step 5 re-enables spawning, and its
 * click marks the tutorial finished and restores the hidden HUD.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupTutorial : Popup
{
    [SerializeField]
    private GameObject BoxPrefab;

    [SerializeField]
    private RectTransform ImageBackStackRectTransform;
    [SerializeField]
    private RectTransform ImageTutorialBackRectTransform;
    [SerializeField]
    private Image ImageTutorialBack;
    [SerializeField]
    private Sprite[] SpriteTutorialBack = new Sprite[4];
    [SerializeField]
    private Sprite[] SpriteTutorialBackX = new Sprite[4];
    [SerializeField]
    private Text TextInfo;

    [SerializeField]
    private GameObject ButtonNext;
    [SerializeField]
    private RectTransform ButtonNextRectTransform;

    [SerializeField]
    private GameObject ImageClickStep2;
    [SerializeField]
    private RectTransform ImageClickStep2RectTransform;
    [SerializeField]
    private GameObject ImageClickStep3;
    [SerializeField]
    private RectTransform ImageClickStep3RectTransform;
    [SerializeField]
    private GameObject ImageClickStep5;
    [SerializeField]
    private RectTransform ImageClickStep5RectTransform;

    [SerializeField]
    private GameObject BottomLeftGroup;
    [SerializeField]
    private GameObject BottomRightGroup;
    [SerializeField]
    private GameObject TopCenterGroup;
    [SerializeField]
    private GameObject ButtonUpgrade;
    [SerializeField]
    private GameObject ButtonSpawnBox;
    [SerializeField]
    private GameObject CenterGrayBack1;
    [SerializeField]
    private GameObject CenterGrayBack2;

    [SerializeField]
    private RectTransform ImageHandRectTransform;
    [SerializeField]
    private Animator ImageHandAnimator;
    [SerializeField]
    private RectTransform RectTransformRealHand;
    [SerializeField]
    private RectTransform RectTransformRealCLickBox;

    /// <summary>
    /// Holds the current step, 1 to 5, as set by each ShowTutorialStep method.
    /// </summary>
    public int Step = 0;

    #region Singleton模式

    /// <summary>
    /// Awake stores the newest instance here, and the public setter lets other code replace it.
    /// </summary>
    static PopupTutorial instance = null;

    public static PopupTutorial Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    private void Awake()
    {
        instance = this;
    }

    #endregion

    /// <summary>
    /// Screen height divided by width, rounded to two places. A value of 2 or more switches to the
    /// X sprites and lower layout offsets. For example, 1920x1080 gives 1.78 (normal layout) and
    /// 2436x1125 gives 2.17 (X layout).
    /// </summary>
    private float Proportion;
    /// <summary>
    /// Created by Step1Click and Step2Click. Step2Click and Step3Click open them, so those handlers
    /// depend on the earlier clicks having run.
    /// </summary>
    private Box Box1;
    private Box Box2;

    private void Start()
    {
        AddClickEvent(ButtonNext, Step1Click);
        AddClickEvent(ImageClickStep2, Step2Click);
        AddClickEvent(ImageClickStep3, Step3Click);
        AddClickEvent(ImageClickStep5, Step5Click);

        // Computed once in Start, so a later change of resolution is not picked up.
        Proportion = (float)Math.Round((float)Screen.height / Screen.width, 2);
    }

    public void ShowTutorialStep1()
    {
        Step = 1;
        TextInfo.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200018);
        // Step 1 shows the stacked background and the Next button. The tutorial back image, every
        // click target and the hand are parked 10000 units to the right.
        ImageBackStackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.right * 10000;
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 0 + Vector2.up * -575;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageHandRectTransform.anchoredPosition = Vector2.right * 10000;
        // The HUD groups and gray backs stay hidden until Step5Click turns them back on. SpawnBox
        // stays disabled until step 5.
        BottomLeftGroup.SetActive(false);
        BottomRightGroup.SetActive(false);
        TopCenterGroup.SetActive(false);
        ButtonUpgrade.SetActive(false);
        ButtonSpawnBox.SetActive(false);
        CenterGrayBack1.SetActive(false);
        CenterGrayBack2.SetActive(false);
        SpawnBox.Instance.enabled = false;
        MoveInScreen();
    }

    public void ShowTutorialStep2()
    {
        Step = 2;
        //第二步隱藏，避免行為導致重置
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200019);
        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        // Steps 2 to 5 take their background from indices 0 to 3 of SpriteTutorialBack or
        // SpriteTutorialBackX, so both arrays need four sprites.
        ImageTutorialBack.sprite = (Proportion < 2 ? SpriteTutorialBack[0] : SpriteTutorialBackX[0]);
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        // Click targets and the hand sit 225 units lower on X-layout screens in steps 2 to 4,
        // matching the taller background.
        ImageClickStep2RectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 0 + Vector2.up * 125 : Vector2.right * 0 + Vector2.up * -100);
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageHandRectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 100 + Vector2.up * 0 : Vector2.right * 100 + Vector2.up * -250);
        MoveInScreen();
        ImageHandAnimator.Play("Beat");
    }

    public void ShowTutorialStep3()
    {
        Step = 3;
        //第三步隱藏，避免行為導致重置
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200020);
        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = (Proportion < 2 ? SpriteTutorialBack[1] : SpriteTutorialBackX[1]);
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 340 + Vector2.up * 125 : Vector2.right * 340 + Vector2.up * -100);
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageHandRectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 445 + Vector2.up * 0 : Vector2.right * 445 + Vector2.up * -250);
        MoveInScreen();
        ImageHandAnimator.Play("Beat");
    }

    public void ShowTutorialStep4()
    {
        Step = 4;
        //第四步隱藏，避免行為導致重置
        PlayerPrefsManager.IsRunTutorial = false;

        TextInfo.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200021);
        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = (Proportion < 2 ? SpriteTutorialBack[2] : SpriteTutorialBackX[2]);
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep5RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageHandRectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 100 + Vector2.up * 0 : Vector2.right * 100 + Vector2.up * -250);
        MoveInScreen();
        // Step 4 plays the Move hand animation instead of Beat, and it sets no click target.
        ImageHandAnimator.Play("Move");
        this.IsShow = false;
    }

    public void ShowTutorialStep5()
    {
        Step = 5;
        TextInfo.text = Singleton<LocalizationManager>.Instance.LocalizationText(1200022);
        ImageBackStackRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageTutorialBackRectTransform.anchoredPosition = Vector2.zero;
        ImageTutorialBack.sprite = (Proportion < 2 ? SpriteTutorialBack[3] : SpriteTutorialBackX[3]);
        ButtonNextRectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep2RectTransform.anchoredPosition = Vector2.right * 10000;
        ImageClickStep3RectTransform.anchoredPosition = Vector2.right * 10000;
        // The step 5 click target sits at y -750, or -1020 on X-layout screens.
        ImageClickStep5RectTransform.anchoredPosition = (Proportion < 2 ? Vector2.right * 0 + Vector2.up * -750 : Vector2.right * 0 + Vector2.up * -1020);
        // On X-layout screens the background is moved to world x 0, just above the world y of
        // RectTransformRealCLickBox.
        if (Proportion >= 2)
        {
            ImageTutorialBackRectTransform.position = new Vector2(0, RectTransformRealCLickBox.position.y + 10.1f);
        }
        // On every screen shape the hand copies the world position of RectTransformRealHand.
        ImageHandRectTransform.position = RectTransformRealHand.position;
        Debug.Log(RectTransformRealCLickBox.position);
        ButtonSpawnBox.SetActive(true);
        ImageHandAnimator.Play("Beat");
        // Spawning is re-enabled and the spawn button shown before the final click.
        SpawnBox.Instance.enabled = true;
        MoveInScreen();
    }

    public void CloseTutorialStep4()
    {
        MoveOutScreen();
    }

    private void Step1Click(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonNext))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);

            Box1 = Instantiate(BoxPrefab).GetComponent<Box>();
            // Box1 goes to CatStandList entry 4 and Box2 to entry 5, so the list needs at least
            // six stands.
            Box1.SetBoxData(0, 1, SingletonMono<CatObjectGroup>.Instance.CatStandList[4].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[4].CatSit);

            MoveOutScreen();
            StartCoroutine(WaitShow(2));
        }
    }

    private void Step2Click(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ImageClickStep2))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);

            // TutorialCommonDo is called on Box1 only after step 2 is clicked.
            Box1.TutorialCommonDo();

            Box2 = Instantiate(BoxPrefab).GetComponent<Box>();
            Box2.SetBoxData(0, 1, SingletonMono<CatObjectGroup>.Instance.CatStandList[5].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[5].CatSit);

            MoveOutScreen();
            StartCoroutine(WaitShow(3));
        }
    }

    private void Step3Click(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ImageClickStep3))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.OpenBox);

            Box2.TutorialCommonDo();

            MoveOutScreen();
            StartCoroutine(WaitShow(4));
        }
    }

    private void Step5Click(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ImageClickStep5))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.TapBox);

            // The spawn timer is decremented by one and the finished flag is set before the group
            // state is saved. Then every element hidden in step 1 is enabled again.
            SpawnBox.Instance.SpawnTimer--;
            PlayerPrefsManager.IsFinishTutorial = true;

            SingletonMono<CatObjectGroup>.Instance.SaveGroupState();

            MoveOutScreen();

            BottomLeftGroup.SetActive(true);
            BottomRightGroup.SetActive(true);
            TopCenterGroup.SetActive(true);
            ButtonUpgrade.SetActive(true);
            ButtonSpawnBox.SetActive(true);
            CenterGrayBack1.SetActive(true);
            CenterGrayBack2.SetActive(true);
            SpawnBox.Instance.enabled = true;
        }
    }

    IEnumerator WaitShow(int step)
    {
        // The flag is set before the half-second wait. Steps 2 to 4 reset it to false when they
        // display.
        PlayerPrefsManager.IsRunTutorial = true;
        yield return new WaitForSeconds(0.5f);
        SingletonMono<PopupManager>.Instance.ShowPopupTutorial(step);
    }
}
