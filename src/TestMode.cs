/*
 * Debug panel for testing. The serialized IsTestMode flag places the panel on screen or moves it
 * far off to the right at Start. The button handlers raise the game level, add money read from the
 * coin field, and spawn a box of a typed level on the first empty stand and then save the group
 * state. ShowCheatPanel finds the panel by name and moves it back into view.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestMode : MonoBehaviour
{
    [SerializeField]
    private RectTransform TestGroupRectTransform;

    [SerializeField]
    private InputField InputFieldLv;

    [SerializeField]
    private InputField InputFieldCoin;

    [SerializeField]
    private GameObject BoxPrefab;

    [SerializeField]
    private bool IsTestMode;

    public static int[] cheatActionCounters = new int[3];

    void Start()
    {
        if (IsTestMode)
        {
            this.TestGroupRectTransform.anchoredPosition = Vector2.up * 925;
        }
        else
        {
            this.TestGroupRectTransform.anchoredPosition = Vector2.right * 10000;
        }
    }

    void Update()
    {

    }

    public void AddLevel()
    {
        SingletonMono<GameInfo>.Instance.Level++;
    }

    public void AddMoney()
    {
        // A failed parse leaves n at 0, so invalid text adds nothing.
        float.TryParse(InputFieldCoin.text, out float n);
        SingletonMono<GameInfo>.Instance.Money += n;
    }

    public void SpawnCat()
    {
        int.TryParse(InputFieldLv.text, out int lv);
        // Levels outside 1 to GetGameMaxLevel, including text that fails to parse to 0, spawn
        // nothing.
        if (lv < 1 || lv > SingletonMono<GameInfo>.Instance.GetGameMaxLevel()) return;
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            // A stand counts as empty only when both its cat seat and box seat have no children.
            // Only the first empty stand gets a box, and nothing happens when none is empty.
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && 
                SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject go = Instantiate(BoxPrefab);
                go.GetComponent<Box>().SetBoxData(0, lv, 
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit,
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                break;
            }
        }
    }

    public static void ShowCheatPanel()
    {
        // GameObject.Find returns null when no active object is named TestGroup, and the next line
        // would then throw.
        GameObject testGroup = GameObject.Find("TestGroup");
        testGroup.transform.localPosition = new Vector3(0, 600, 0);
    }
}
