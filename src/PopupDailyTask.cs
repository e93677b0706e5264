using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Daily tasks: one item per HDailyTaskManager.legalTypes entry with its content, progress and
/// reward. Receiving opens PopupDoubleReward, which pays double after a video.
/// </summary>
public class PopupDailyTask : HPopup
{
    [Serializable]
    public class TaskItem
    {
        public Text txtContent;

        public Text txtProgress;

        public Text txtReward;

        public GameObject btnReceive;
    }

    public const string NAME = "PopupDailyTask";

    /// <summary>
    /// One item per legal type, in the same order.
    /// </summary>
    [SerializeField]
    private TaskItem[] _items;

    [SerializeField]
    private GameObject _btnClose;

    private string _strVideo = "双倍领取";

    private void Start()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            EventTriggerListener.Get(_items[i].btnReceive).onClick += _OnClickBtnReceive;
        }
        EventTriggerListener.Get(_btnClose).onClick += _OnClickBtnClose;
        Singleton<HDailyTaskManager>.Instance.onStateUpdated += Instance_onStateUpdated;
    }

    private void OnDestroy()
    {
        Singleton<HDailyTaskManager>.Instance.onStateUpdated -= Instance_onStateUpdated;
    }

    private void _OnClickBtnClose(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        MoveOutScreen();
    }

    private void Instance_onStateUpdated()
    {
        if (IsShow)
        {
            _UpdateContent();
        }
    }

    private void _OnClickBtnReceive(GameObject go)
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        int index = Array.FindIndex(_items, (it) => { return it.btnReceive == go; });
        HDailyTaskManager.Type type = Singleton<HDailyTaskManager>.Instance.legalTypes[index];
        var state = Singleton<HDailyTaskManager>.Instance.GetState(type);
        SingletonMono<PopupManager>.Instance.ShowHPopup(PopupDoubleReward.NAME, new PopupDoubleReward.Data
        {
            adIndex = (int)AdType.DailyTask,
            txtVideo = _strVideo,
            content = SystemTools.ToUnitString(state.reward),
            // A video win pays double; closing the popup pays the plain reward.
            callback = (doubled) => { Singleton<HDailyTaskManager>.Instance.ReceiveReward(type, doubled ? 2 : 1); }
        });
    }

    public override void Show(object data)
    {
        MoveInScreen();
        // Resets the tasks first when a new day has begun.
        Singleton<HDailyTaskManager>.Instance.CheckState();
        _UpdateContent();
    }

    /// <summary>
    /// The content text may hold {0} for the condition.
    /// </summary>
    private void _UpdateContent()
    {
        for (int i = 0; i < _items.Length; i++)
        {
            HDailyTaskManager.Type type = Singleton<HDailyTaskManager>.Instance.legalTypes[i];
            HDailyTaskState state = Singleton<HDailyTaskManager>.Instance.GetState(type);
            HDailyTaskData data = Singleton<HDailyTaskManager>.Instance.GetData(type, state.level);
            _items[i].txtContent.text = string.Format(data.content, data.condition);
            _items[i].txtProgress.text = string.Format("{0}/{1}", state.conditionValue, data.condition);
            _items[i].txtReward.text = SystemTools.ToUnitString(state.reward);
            _items[i].btnReceive.SetActive(!state.isComplete && state.conditionValue >= data.condition);
        }
    }
}
