/*
 * Builds a shareable picture from one of three templates: home, album and unlock. Each template
 * has a phone and a tablet variant, chosen once in Awake from the physical screen diagonal. Each
 * Show method hides the template shown last and activates the matching variant. It then fills the
 * cat sprite, the cat name and a random caption where the template has them, and slides the popup
 * in. _currentImage carries the visible template between calls, so only one template stays active
 * at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PopupLDShareImage : Popup
{
    /// <summary>
    /// Twelve captions; every album and unlock picture picks one at random.
    /// </summary>
    private static string[] shareTextStr = new string[] { "一起来撸猫吧", "这些毛茸茸的小家伙，简直萌化了我的心", "来这里邂逅你的猫",
        "做我的铲屎官，享受每分每秒~", "我可以做你的猫咪吗？", "就差你的爪印啦，快来在线云撸猫！", "当猫咪填满公寓，会产生什么样的萌反应呢？",
         "喵呜~我就是来卖萌的", "不吸猫的人生还有什么意义！", "喂，别看了，就是你，还不快来给本喵铲屎。", "还有更多种类的小祖宗们任你吸。", "制霸吸猫圈不是梦。"
    };

    public Image HomeImage;
    public Image HomeImage_I; //iPad平板
    public Image AblumImage;
    public Image AblumCat;
    public Text AblumName;
    public Text AblumShareText;
    public Image AblumImage_I;
    public Image AblumCat_I;
    public Text AblumName_I;
    public Text AblumShareText_I;

    public Image UnlockImage;
    public Image UnlockCat;
    public Text UnlockName;
    public Text UnlockShareText;

    public Image UnlockImage_I;
    public Image UnlockCat_I;
    public Text UnlockName_I;
    public Text UnlockShareText_I;

    /// <summary>
    /// Null until the first Show call; HideCurrentImage skips it in that case.
    /// </summary>
    private Image _currentImage;
    private bool isIpad = false;

    private void Awake()
    {
        // Pixels divided by dots per inch give inches. For example, 1536x2048 at 264 dpi gives
        // 2560/264, about 9.7, so the tablet layout is used. 1080x1920 at 440 dpi gives about
        // 2203/440, about 5.0, so the phone layout is used. If Screen.dpi is 0, the float division
        // yields infinity, which also selects the tablet layout.
        float diagonalLength = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
        float diagonalInches = diagonalLength / Screen.dpi;
        if (diagonalInches >= 7.0f)
        {//7英寸及以上设备按iPad缩放图片
            isIpad = true;
        }
        else
        {
            isIpad = false;
        }
    }

    private void HideCurrentImage ()
    {
        if (_currentImage != null)
        {
            _currentImage.gameObject.SetActive(false);
        }
    }

    public void ShowShareImageHome()
    {
        HideCurrentImage();

        if (!isIpad)
        {
            HomeImage.gameObject.SetActive(true);
            _currentImage = HomeImage;
        }
        else
        {
            HomeImage_I.gameObject.SetActive(true);
            _currentImage = HomeImage_I;
        }
        MoveInScreen();
    }

    public void ShowShareImageAlbum(int id)
    {
        HideCurrentImage();

        if (!isIpad)
        {
            AblumImage.gameObject.SetActive(true);
            _currentImage = AblumImage;
            AblumCat.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
            // The name lookup receives the active scene's build index along with the cat id.
            AblumName.text = Singleton<CatManager>.Instance.Name(id,SceneManager.GetActiveScene().buildIndex);

            // Random.Range with int bounds excludes the upper bound, so caption indices 0 to 11
            // can all come up.
            AblumShareText.text = shareTextStr[Random.Range(0, shareTextStr.Length)];
        }
        else
        {
            AblumImage_I.gameObject.SetActive(true);
            _currentImage = AblumImage_I;
            AblumCat_I.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
            AblumName_I.text = Singleton<CatManager>.Instance.Name(id, SceneManager.GetActiveScene().buildIndex);

            AblumShareText_I.text = shareTextStr[Random.Range(0, shareTextStr.Length)];
        }

        MoveInScreen();
    }

    public void ShowShareImageUnlock(int id)
    {
        HideCurrentImage();

        if (!isIpad)
        {
            // Mirrors the album branch with the unlock template; the phone and tablet branches
            // differ only in which set of fields they fill.
            UnlockImage.gameObject.SetActive(true);
            _currentImage = UnlockImage;
            UnlockCat.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
            UnlockName.text = Singleton<CatManager>.Instance.Name(id, SceneManager.GetActiveScene().buildIndex);
            UnlockShareText.text = shareTextStr[Random.Range(0, shareTextStr.Length)];
        }
        else
        {
            UnlockImage_I.gameObject.SetActive(true);
            _currentImage = UnlockImage_I;
            UnlockCat_I.sprite = SingletonMono<AllCatSprite>.Instance.GetCatSprite(id);
            UnlockName_I.text = Singleton<CatManager>.Instance.Name(id, SceneManager.GetActiveScene().buildIndex);

            UnlockShareText_I.text = shareTextStr[Random.Range(0, shareTextStr.Length)];
        }

        MoveInScreen();
    }
}
