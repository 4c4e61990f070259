/*
 * Drives a level through the shared bottom panel. After the base start it shows page 0 and plays a
 * voice line. Each of the first two tool completions moves the panel one page on, and the second
 * also pops in the next button, which opens the reward panel. External tool scripts call the
 * counter methods, and the fifth call to each counter completes that tool's drag.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 第3关：  维亚的脚底按摩
/// </summary>
public class Lv3Scene_Weldezo4004 : LvBase
{
	/// <summary>
	/// 一级面板
	/// </summary>
	public Lv3BottomPanelUp bottomPanelUp;
	/// <summary>
	/// 下一页Btn
	/// </summary>
	public UIBehaivour nextBtn;

	public UIBehaivour tool2, tool5, tool6;

	private int curPage;
	private int pageCount;
	private bool changeScene;

	private int tool2Count;
	private int tool5Count;
	private int tool6Count;

	protected override IEnumerator LvStart()
	{
		// The next button stays scaled to zero until tool 2 completes.
		nextBtn.transform.localScale = Vector3.zero;
		yield return base.LvStart();
		bottomPanelUp.ShowPage(0);
		SendMsg(new PlayAudioMsg("31.My feet need a spa, too", AudioPlayTag.None, false, 1));
	}

	protected override void OnToolComplete(int toolIndex)
	{
		base.OnToolComplete(toolIndex);

		// curPage starts at 0, which matches ShowPage(0) in LvStart. Tool 1 therefore shows page 1
		// and tool 2 shows page 2, where Lv3BottomPanelUp also raises its upper panel.
		if (toolIndex == 1)
			ChangePage();
		else if (toolIndex == 2)
		{
			ChangePage();
			nextBtn.transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);
			nextBtn.AddButtonListener(ChangeScene);
		}
	}

	protected override void AddMissionPoint(int toolIndex, int point = 1)
	{
		base.AddMissionPoint(toolIndex, point);
	}

	protected override void AddMissionPoint(int toolIndex, Transform popPos, int point = 1)
	{
		base.AddMissionPoint(toolIndex, popPos, point);
	}

	/// <summary>
	/// 切换场景
	/// </summary>
	private void ChangeScene()
	{
		// The flag and the listener removal both keep repeated clicks from opening the reward
		// panel more than once.
		if (changeScene) return;
		changeScene = true;
		nextBtn.RemoveButtonListener();
		SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
		PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0, null, new UnityAction(() =>
		{
			LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel");
		}));
		// These level indices are written as soon as the panel opens, not inside the callback that
		// loads the scene.
		GlobalData.SetInt("LastLv", 2);
		GlobalData.SetInt("CurrLv", 3);
		GlobalData.SetInt("NextLv", 4);
	}
	/// <summary>
	/// 提供给外部tool2倒玻璃瓶粉笔使用
	/// </summary>
	public void AddTool2Count()
	{
		tool2Count++;
		// The == test fires completion once, on the fifth call. Later calls keep counting but do
		// nothing else.
		if (tool2Count == 5)
			tool2.UGUIDragCompleteBehaviour();
	}
	/// <summary>
	/// 提供给外部tool5沾水使用
	/// </summary>
	public void AddTool5Count()
	{
		tool5Count++;
		if (tool5Count == 5)
		{
			SendMsg(new PlayAudioMsg("35.nice and clean", AudioPlayTag.Once, false, 1));
			tool5.UGUIDragCompleteBehaviour();
		}

	}
	/// <summary>
	/// 提供给外部tool6指甲刀剪裁使用
	/// </summary>
	public void AddTool6Count()
	{
		tool6Count++;
		if (tool6Count == 5)
			tool6.UGUIDragCompleteBehaviour();
	}

	private void ChangePage()
	{
		curPage++;
		bottomPanelUp.ShowPage(curPage);
	}
}
