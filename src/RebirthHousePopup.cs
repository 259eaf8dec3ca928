/*
 * Shows the rebirth screen and runs a rebirth. It totals the rebirth points from the stages of
 * five dungeons, a village bonus, a building bonus and seven-star weapons. Setting fills the
 * labels when the popup opens, and LateUpdatePopup recomputes the total every frame, so
 * rebirthPoint holds the latest figure when the reward is granted. A click passes a stage check
 * and sometimes UnMacroPopup, then RebornPlay starts the animation and blocks touch. About 3.6
 * seconds later UpdatePopup calls RebirthProcess, which applies the reward, and CompleteEndRebirth
 * resumes the dungeons and closes every popup.
 */
using HDPopup;
using HDTextLanguage;
using UnityEngine;

public class RebirthHousePopup : PopupBase
{
	private DataManager DM;

	public HDLabel MagicStoneLabel;

	public HDLabel RebirthPointLabel;

	public HDLabel[] mDungeonStageLabels;

	public HDLabel[] mDungeonRebirthPoints;

	public HDLabel mWeapon7GradeCountLabel;

	public HDLabel mWeaponRebirthPointLabel;

	public HDLabel mRebirthBonusLabel;

	public HDLabel mVillageBonusLabel;

	public HDLabel mTotalLabel;

	/// <summary>
	/// Starts at -1 so the first UpdatePopup pass sees a difference and writes the label. After
	/// that the label is rewritten only when the stored value changes.
	/// </summary>
	private long backupRebirthPoint = -1L;

	private int backupMagicStone = -1;

	public GameObject RebornObject;

	/// <summary>
	/// Dungeon points plus both bonuses plus weapon points. Setting and every LateUpdatePopup
	/// refresh it, and RebirthProcess reads it as the amount to grant.
	/// </summary>
	private long rebirthPoint;

	private System.Text.StringBuilder stringBuilder;

	/// <summary>
	/// The realtimeSinceStartup value when RebornPlay began. UpdatePopup waits 3.6 seconds past it
	/// before granting the reward.
	/// </summary>
	private float ReborningTime;

	/// <summary>
	/// RebornPlay sets it and UpdatePopup clears it after RebirthProcess runs, so the reward is
	/// applied once per rebirth even though UpdatePopup runs every frame.
	/// </summary>
	private bool ReborningInit;

	/// <summary>
	/// True when this rebirth went through UnMacroPopup. It selects the toast text that also
	/// reports Gold.
	/// </summary>
	private bool MacroFlag;

	public TweenPosition RebrithObjectTP;

	public TweenAlpha RebrithObjectTA;

	public TweenRotation BackLight1TR;

	public TweenScale BackLight2TS;

	public TweenRotation BackLight2TR;

	public HDButton CloseButton;

	/// <summary>
	/// The amount returned by UnMacroPopup.Setting, shown in the completion toast when MacroFlag is
	/// set.
	/// </summary>
	private int Gold;

	/// <summary>
	/// Selects the doubled, paid reward branch in RebirthProcess.
	/// </summary>
	private bool DoubleRebirthFlag;

	protected override void InitializePopup()
	{
		// Caches the tween and panel components that PopupBase animates with. The base delete hook
		// is routed to DeleteMethod, so closing the popup resumes the paused dungeons.
		m_MeObject = base.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
		SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);
		DM = DataManager.instance;
		DeleteDelegate = DeleteMethod;
		if (CloseButton != null)
		{
			CloseButton.NoButtonFlag = true;
		}
	}

	protected override void StartPopup()
	{
	}

	protected override void EnablePopup()
	{
	}

	protected override void DisablePopup()
	{
	}

	protected override void UpdatePopup()
	{
		// Fires 3.6 seconds after RebornPlay while GM.ReborningFlag is still set. Using
		// realtimeSinceStartup keeps the delay independent of Time.timeScale.
		if (DataManager.instance.GM.ReborningFlag && ReborningInit && Time.realtimeSinceStartup - ReborningTime > 3.6f)
		{
			RebirthProcess();
			ReborningInit = false;
		}
		// A label is reformatted only when its value differs from the last one written.
		if (backupRebirthPoint != DataManager.instance.sRebirthPoint64.Value)
		{
			backupRebirthPoint = DataManager.instance.sRebirthPoint64.Value;
			RebirthPointLabel.text = string.Format(Common.numberFormat, DataManager.instance.sRebirthPoint64.Value);
		}
		if (backupMagicStone != DataManager.instance.sCash.Value)
		{
			backupMagicStone = DataManager.instance.sCash.Value;
			MagicStoneLabel.text = string.Format(Common.numberFormat, DataManager.instance.sCash.Value);
		}
	}

	protected override void LateUpdatePopup()
	{
		// Recomputing every frame keeps the totals in step with changes to dungeon levels, village
		// points or weapons while the popup is open.
		RealTimeRefresh();
	}

	/// <summary>
	/// Sums, for each stage from 1 to stageCount, the stage number divided by this dungeon's
	/// divisor, truncating each term. With a divisor of 2 and a stageCount of 4, the terms 0.5, 1,
	/// 1.5 and 2 become 0, 1, 1 and 2, giving 4. A stageCount of 0 or less returns 0.
	/// </summary>
	private long PointCalculate(int index, int stageCount)
	{
		long point = 0L;
		for (int i = 1; i <= stageCount; i++)
		{
			point += (long)((float)i / Common.RebirthStagePoint[index]);
		}
		return point;
	}

	private void RealTimeRefresh()
	{
		rebirthPoint = 0L;
		// Dungeon types 0 to 4 are paused while the popup is shown, and each one is scored. A
		// locked dungeon shows 0 and adds nothing.
		for (int i = 0; i < 5; i++)
		{
			DM.mDungeonObjectList[(HDDefine.DungeonType)i].DungeonPause(true);
			mDungeonStageLabels[i].text = string.Format("{0} Stage", DM.vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value);
			if (DM.vDungeonDataList[(HDDefine.DungeonType)i].mUnlockFlag)
			{
				long stagePoint = PointCalculate(i, DM.vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value);
				mDungeonRebirthPoints[i].text = stagePoint.ToString();
				rebirthPoint += stagePoint;
			}
			else
			{
				mDungeonRebirthPoints[i].text = "0";
			}
		}
		// basePoint keeps the dungeon-only sum, so the village and building bonuses are both
		// percentages of that base and do not compound on each other.
		long basePoint = rebirthPoint;
		// The village term times 0.1 acts as a percentage of basePoint. If the first quotient is
		// 30, that gives 3 percent, so a basePoint of 1000 yields 30.
		long villageBonus = (long)((DataManager.instance.sVillagePoint.Value * 10 / Common.RebirthVillageBonusPoint) * 0.1f * basePoint * 0.01f);
		mVillageBonusLabel.text = villageBonus.ToString();
		rebirthPoint += villageBonus;
		// The RebirthReinforce ability value is used directly as a percent. A value of 15 with a
		// basePoint of 1000 gives 150.
		long rebirthBonus = (long)(DM.GetBuildingAbilityValue(HDDefine.VillageAbilityType.RebirthReinforce) * basePoint * 0.01f);
		mRebirthBonusLabel.text = rebirthBonus.ToString();
		rebirthPoint += rebirthBonus;
		// Weapon points are a flat amount per seven-star weapon. They are added after the
		// percentages, so no bonus scales them. Unlike Setting, this pass leaves the weapon count
		// labels as they are.
		long weaponPoint = DataManager.instance.GetWeaponCountFormGrade(HDDefine.Grade.Star7) * Common.Rebirth7GradePoint;
		rebirthPoint += weaponPoint;
		mTotalLabel.text = string.Format(Common.numberFormat, rebirthPoint);
	}

	/// <summary>
	/// Call after creating the popup. It computes the same total as RealTimeRefresh and also fills
	/// the seven-star count and weapon point labels. It hides the animation object and clears the
	/// macro, gold and timing state left by an earlier rebirth.
	/// </summary>
	public void Setting()
	{
		rebirthPoint = 0L;
		RebirthPointLabel.text = string.Format(Common.numberFormat, DataManager.instance.sRebirthPoint64.Value);
		MagicStoneLabel.text = string.Format(Common.numberFormat, DataManager.instance.sCash.Value);
		MacroFlag = false;
		Gold = 0;
		for (int i = 0; i < 5; i++)
		{
			DataManager.instance.mDungeonObjectList[(HDDefine.DungeonType)i].DungeonPause(true);
			mDungeonStageLabels[i].text = string.Format("{0} Stage", DataManager.instance.vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value);
			if (DataManager.instance.vDungeonDataList[(HDDefine.DungeonType)i].mUnlockFlag)
			{
				long stagePoint = PointCalculate(i, DataManager.instance.vDungeonDataList[(HDDefine.DungeonType)i].sDungeonLevel.Value);
				mDungeonRebirthPoints[i].text = stagePoint.ToString();
				rebirthPoint += stagePoint;
			}
			else
			{
				mDungeonRebirthPoints[i].text = "0";
			}
		}
		long basePoint = rebirthPoint;
		long villageBonus = (long)((DataManager.instance.sVillagePoint.Value * 10 / Common.RebirthVillageBonusPoint) * 0.1f * basePoint * 0.01f);
		mVillageBonusLabel.text = villageBonus.ToString();
		rebirthPoint += villageBonus;
		long rebirthBonus = (long)(DM.GetBuildingAbilityValue(HDDefine.VillageAbilityType.RebirthReinforce) * basePoint * 0.01f);
		mRebirthBonusLabel.text = rebirthBonus.ToString();
		rebirthPoint += rebirthBonus;
		long weaponPoint = DataManager.instance.GetWeaponCountFormGrade(HDDefine.Grade.Star7) * Common.Rebirth7GradePoint;
		mWeapon7GradeCountLabel.text = DataManager.instance.GetWeaponCountFormGrade(HDDefine.Grade.Star7).ToString();
		mWeaponRebirthPointLabel.text = weaponPoint.ToString();
		rebirthPoint += weaponPoint;
		mTotalLabel.text = string.Format(Common.numberFormat, rebirthPoint);
		RebornObject.SetActive(false);
		ReborningTime = 0f;
		ReborningInit = false;
	}

	/// <summary>
	/// Runs either directly or from UnMacroPopup once the player answers it. It marks a rebirth as
	/// in progress, so later ClickRebirth calls return early, and then starts the animation.
	/// </summary>
	private void MacroCheckCallback()
	{
		DataManager.instance.mRebirthingFlag = true;
		RebornPlay(DoubleRebirthFlag);
	}

	/// <summary>
	/// A normal rebirth needs the first normal dungeon at RebirthStageMinValue or higher. Otherwise
	/// only a toast is shown.
	/// </summary>
	public void ClickRebirth()
	{
		if (DataManager.instance.mRebirthingFlag)
		{
			return;
		}
		if (DataManager.instance.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value >= Common.RebirthStageMinValue)
		{
			// DoubleRebirthFlag is stored before any popup opens, because MacroCheckCallback may run
			// later from UnMacroPopup and reads it then.
			DoubleRebirthFlag = false;
			// Whenever the counter equals RebirthMacroRewardCount, the rebirth waits for
			// UnMacroPopup and the counter restarts at 0. Otherwise the counter is incremented and
			// the rebirth starts at once.
			if (DataManager.instance.sMacroCheckCount.Value == Common.RebirthMacroRewardCount)
			{
				UnMacroPopup unMacroPopup = PopupManager.instance.CreatePopup<UnMacroPopup>(HDDefine.PopupType.UnMacroPopup);
				unMacroPopup.mCallbackDelegate = MacroCheckCallback;
				Gold = unMacroPopup.Setting();
				MacroFlag = true;
				DataManager.instance.sMacroCheckCount.Value = 0;
			}
			else
			{
				DataManager.instance.sMacroCheckCount.Value++;
				MacroCheckCallback();
			}
		}
		else
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthLessStageText"), Common.RebirthStageMinValue));
		}
	}

	/// <summary>
	/// The paid double rebirth checks the stage minimum and then that the player holds at least
	/// RebirthCost. The cost is deducted later, in RebirthProcess.
	/// </summary>
	public void Click2xRebirth()
	{
		if (DataManager.instance.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value < Common.RebirthStageMinValue)
		{
			PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthLessStageText"), Common.RebirthStageMinValue));
			return;
		}
		if (DataManager.instance.sCash.Value < Common.RebirthCost)
		{
			SelectPopup selectPopup = PopupManager.instance.CreatePopup<SelectPopup>(HDDefine.PopupType.SelectPopup);
			// Offers the shop through MagicStoneLackGotoShop instead of starting a rebirth.
			selectPopup.Setting(TextManager.instance.GetText("MagicStoneLackTitleText"), string.Format(TextManager.instance.GetText("MagicStoneLackCommentText")), false, DataManager.instance.MagicStoneLackGotoShop, null, true);
			return;
		}
		DoubleRebirthFlag = true;
		if (DataManager.instance.sMacroCheckCount.Value == Common.RebirthMacroRewardCount)
		{
			UnMacroPopup unMacroPopup = PopupManager.instance.CreatePopup<UnMacroPopup>(HDDefine.PopupType.UnMacroPopup);
			unMacroPopup.mCallbackDelegate = MacroCheckCallback;
			Gold = unMacroPopup.Setting();
			MacroFlag = true;
			DataManager.instance.sMacroCheckCount.Value = 0;
		}
		else
		{
			// Cleared here so that an earlier macro check does not change this rebirth's toast.
			MacroFlag = false;
			DataManager.instance.sMacroCheckCount.Value++;
			MacroCheckCallback();
		}
	}

	public void CloseRebirthHousePopup()
	{
		DeleteMethod();
	}

	/// <summary>
	/// Finishes a rebirth after the reward is granted. It resumes the five dungeons and has GM run
	/// its rebirth step. It also hides the animation and clears mRebirthingFlag so another rebirth
	/// can start. Finally it hides quick-menu marker 8 and the rebirth house background, records
	/// the result, and closes every popup, this one included.
	/// </summary>
	private void CompleteEndRebirth()
	{
		for (int i = 0; i < 5; i++)
		{
			DataManager.instance.mDungeonObjectList[(HDDefine.DungeonType)i].DungeonPause(false);
		}
		DM.GM.RebirthPlay();
		RebornObject.SetActive(false);
		DataManager.instance.mRebirthingFlag = false;
		DM.GM.TownQuickMenuNotiObjects[8].gameObject.SetActive(false);
		DM.GM.RebirthHouseBackground.SetActive(false);
		DM.RebirthNewRecord();
		PopupManager.instance.CloseAllPopup();
	}

	/// <summary>
	/// Closes the popup without a rebirth. The dungeons paused while the popup was shown are
	/// resumed before all popups close.
	/// </summary>
	private void DeleteMethod()
	{
		for (int i = 0; i < 5; i++)
		{
			DataManager.instance.mDungeonObjectList[(HDDefine.DungeonType)i].DungeonPause(false);
		}
		PopupManager.instance.CloseAllPopup();
	}

	/// <summary>
	/// Stamps the start time on both this popup and GM, then blocks touch until RebirthProcess
	/// lifts the block. Each tween is played forward and then reset to its start, so it replays
	/// from the beginning.
	/// </summary>
	private void RebornPlay(bool DoubleReward = false)
	{
		ReborningTime = Time.realtimeSinceStartup;
		ReborningInit = true;
		DataManager.instance.GM.ReborningFlag = true;
		DataManager.instance.GM.ReborningTime = Time.realtimeSinceStartup;
		RebornObject.SetActive(true);
		RebrithObjectTP.Play(true);
		RebrithObjectTP.ResetToBeginning();
		RebrithObjectTA.Play(true);
		RebrithObjectTA.ResetToBeginning();
		BackLight1TR.Play(true);
		BackLight1TR.ResetToBeginning();
		BackLight2TS.Play(true);
		BackLight2TS.ResetToBeginning();
		BackLight2TR.Play(true);
		BackLight2TR.ResetToBeginning();
		DataManager.instance.TouchBlock(true);
	}

	private void RebirthProcess()
	{
		// The stage minimum is checked again when the reward is granted, after the delay.
		if (DataManager.instance.vDungeonDataList[HDDefine.DungeonType.NormalDungeon1].sDungeonLevel.Value < Common.RebirthStageMinValue)
		{
			return;
		}
		if (DoubleRebirthFlag)
		{
			DataManager.instance.TouchBlock(true);
			// Rebirth runs before any points are added. This branch also spends RebirthCost and
			// grants twice rebirthPoint, and the lab experience is the granted points times
			// RebirthPointPerExp. For example, a rebirthPoint of 500 adds 1000 points.
			DataManager.instance.Rebirth();
			DataManager.instance.useCash(Common.RebirthCost);
			DataManager.instance.addRebirthPoint(rebirthPoint * 2);
			DataManager.instance.BuidingExpUp(HDDefine.BuildingType.RebirthLab, rebirthPoint * 2 * Common.RebirthPointPerExp);
			if (MacroFlag)
			{
				PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthCompleteAndGoldText"), rebirthPoint * 2, Gold));
			}
			else
			{
				PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthCompleteText"), rebirthPoint * 2));
			}
			DataManager.instance.AddAchievementCount(HDDefine.AchievementType.Rebirth);
			DataManager.instance.AddGuideCount(HDDefine.GuideMissionType.Rebirth);
			DataManager.instance.addDailyMission(HDDefine.DailyMissionType.Rebirth, 1);
			DataManager.instance.mDailyMissionStageUpFlag = true;
			// If the view was left on WorldDungeon, it is moved to NormalDungeon1 before that
			// dungeon's UI is refreshed.
			if (DataManager.instance.mNowViewDungeon == HDDefine.DungeonType.WorldDungeon)
			{
				DataManager.instance.mNowViewDungeon = HDDefine.DungeonType.NormalDungeon1;
			}
			DataManager.instance.mDungeonObjectList[DataManager.instance.mNowViewDungeon].CommonUIRefresh();
			DataManager.instance.TouchBlock(false);
			CompleteEndRebirth();
		}
		else
		{
			DataManager.instance.TouchBlock(true);
			DataManager.instance.Rebirth();
			// The single branch grants rebirthPoint once and charges nothing.
			DataManager.instance.addRebirthPoint(rebirthPoint);
			DataManager.instance.TouchBlock(false);
			if (MacroFlag)
			{
				PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthCompleteAndGoldText"), rebirthPoint, Gold));
			}
			else
			{
				PopupManager.instance.CreateToast(string.Format(TextManager.instance.GetText("RebirthCompleteText"), rebirthPoint));
			}
			DataManager.instance.AddAchievementCount(HDDefine.AchievementType.Rebirth);
			DataManager.instance.BuidingExpUp(HDDefine.BuildingType.RebirthLab, rebirthPoint * Common.RebirthPointPerExp);
			DataManager.instance.AddGuideCount(HDDefine.GuideMissionType.Rebirth);
			DataManager.instance.addDailyMission(HDDefine.DailyMissionType.Rebirth, 1);
			DataManager.instance.mDailyMissionStageUpFlag = true;
			if (DataManager.instance.mNowViewDungeon == HDDefine.DungeonType.WorldDungeon)
			{
				DataManager.instance.mNowViewDungeon = HDDefine.DungeonType.NormalDungeon1;
			}
			DataManager.instance.mDungeonObjectList[DataManager.instance.mNowViewDungeon].CommonUIRefresh();
			CompleteEndRebirth();
		}
	}
}
