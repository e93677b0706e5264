using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loading overlay that only slides in and out. It has no timeout of its own, so callers must hide
/// it.
/// </summary>
public class PopupLoading : Popup
{
	// Use this for initialization
	private void Start()
	{
	}

	/// <summary>
	/// 显示加载界面
	/// </summary>
	public void ShowLoading()
	{
		MoveInScreen();
	}

	/// <summary>
	/// 隐藏加载界面
	/// </summary>
	public void HideLoading()
	{
		MoveOutScreen();
	}
}
