/*
 * Shows the detail and purchase popup for one legend forge entry. Setting(Index) loads the weapon
 * info and forge data, fills the stat, cost and stone labels, and shows either the buy button or
 * up to three unmet unlock conditions, using ConditionCheck and ConditionStringSet. ClickBuyButton
 * checks currency locally and then sends a web request. GambleCallback deducts the costs and adds
 * the item only when the server answers with success. LateUpdatePopup keeps the currency labels in
 * step with DataManager while this popup is on top.
 */
using System.Text;
using HDDefine;
using HDStruct;
using HDTextLanguage;
using UnityEngine;

public class LegendForgeItemPopup : HDPopup.PopupBase
{
	/// <summary>
	/// Forge entry index given to Setting, kept so Refresh can rebuild the same entry.
	/// </summary>
	private int mObjectIndex;

	private DataManager DM;

	[SerializeField]
	public HDLabel mNameLabel;

	[SerializeField]
	public HDLabel mLevelLabel;

	[SerializeField]
	public UILabel mDPSValueLabel;

	[SerializeField]
	public HDLabel mDPSAttackTitleLabel;

	[SerializeField]
	public HDLabel mAttackTitleLabel;

	[SerializeField]
	public HDLabel mAttackValueLabel;

	[SerializeField]
	public HDLabel mAttackSpeedTitleLabel;

	[SerializeField]
	public HDLabel mAttackSpeedValueLabel;

	[SerializeField]
	public HDLabel mCriticalPercentTitleLabel;

	[SerializeField]
	public HDLabel mCriticalPercentValueLabel;

	[SerializeField]
	public HDLabel mCriticalTitleLabel;

	[SerializeField]
	public HDLabel mCriticalValueLabel;

	[SerializeField]
	public UISprite mAttributeStoneSprite;

	[SerializeField]
	public HDLabel mSPointLabel;

	[SerializeField]
	public HDLabel mAttributeStoneLabel;

	[SerializeField]
	public UISlider mExpSlider;

	[SerializeField]
	public HDLabel mGoldLabel;

	[SerializeField]
	public HDLabel mJewelLabel;

	[SerializeField]
	public LegendForgeObject mLegendForgeObject;

	[SerializeField]
	public GameObject mBuyLockObject;

	[SerializeField]
	public HDLabel[] mBuyLockLabel;

	private WeaponInfo mWeaponInfo;

	private LegendForgeData mLegendForgeData;

	[SerializeField]
	public UISprite mParentAttributeStone;

	/// <summary>
	/// Last rebirth point value written to mGoldLabel, so LateUpdatePopup reformats the label only
	/// when the value changes.
	/// </summary>
	private long mInventoryRebirthPoint;

	/// <summary>
	/// Last attribute stone count written to mJewelLabel, for the same change check as
	/// mInventoryRebirthPoint.
	/// </summary>
	private long mInventoryStone;

	/// <summary>
	/// Shared buffer reused by ConditionStringSet; it is created in InitializePopup, so that must
	/// run before Setting.
	/// </summary>
	private StringBuilder sb;

	/// <summary>
	/// Item returned by DM.BuyNetworkLegendItem when the request is sent; GambleCallback adds it to
	/// the inventory only on a success result.
	/// </summary>
	private UniversalObject mNowGambleUO;

	public HDButton CloseButton;

	/// <summary>
	/// Counts VocPopup openings from BlockYes, so at most one is created for the life of this popup
	/// instance.
	/// </summary>
	private int vocCount;

	protected override void InitializePopup()
	{
		m_MeObject = base.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
		SetAppearAnimationType(PopupAnimationType.Scale2);
		DM = DataManager.instance;
		sb = new StringBuilder();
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
	}

	protected override void LateUpdatePopup()
	{
		// Skips the refresh while another popup covers this one.
		if (HDPopup.PopupManager.instance.GetTopDepthPopupType() != ePopupType)
		{
			return;
		}
		if (mInventoryRebirthPoint != DM.sRebirthPoint64.Value)
		{
			mGoldLabel.text = string.Format(Common.numberFormat, DM.sRebirthPoint64.Value);
			mInventoryRebirthPoint = DM.sRebirthPoint64.Value;
		}
		// Reads the stone count for the weapon's attribute type, so Setting must have assigned
		// mWeaponInfo before the first late update.
		if (mInventoryStone != DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType))
		{
			mJewelLabel.text = string.Format(Common.numberFormat, DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType));
			mInventoryStone = DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType);
		}
	}

	/// <summary>
	/// Fills the popup for forge entry Index. mWeaponInfo is assigned first, since the stone label
	/// and the sprite names read it.
	/// </summary>
	public void Setting(int Index)
	{
		mObjectIndex = Index;
		// The forge entry holds a weapon index, and the stats come from that weapon's info.
		mWeaponInfo = DataManager.instance.mWeaponData.GetWeaponInfo(DataManager.instance.mLegendForgeInfoList[mObjectIndex].nWeaponIndex);
		mGoldLabel.text = string.Format(Common.numberFormat, DM.sRebirthPoint64.Value);
		mInventoryRebirthPoint = DM.sRebirthPoint64.Value;
		mJewelLabel.text = string.Format(Common.numberFormat, DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType));
		mInventoryStone = DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType);
		// The preview object and the forge data are both looked up with the same entry index, not
		// the weapon index.
		mLegendForgeObject.ObjectInit(Index);
		mLegendForgeData = DataManager.instance.mLegendForgeData.GetData(Index);
		mNameLabel.text = TextManager.instance.GetText(mWeaponInfo.mName);
		switch (mWeaponInfo.mGrade)
		{
		case WeaponGrade.Common:
			mNameLabel.SetColor("FFFFFF");
			break;
		case WeaponGrade.Rare:
			mNameLabel.SetColor("1e8c35");
			break;
		case WeaponGrade.Epic:
			mNameLabel.SetColor("1d3afc");
			break;
		case WeaponGrade.Legendary:
			mNameLabel.SetColor("#9c20fd");
			break;
		case WeaponGrade.Emperor:
			mNameLabel.SetColor("d41011");
			break;
		case WeaponGrade.Napper:
			mNameLabel.SetColor("ffd21d");
			break;
		case WeaponGrade.Global:
			mNameLabel.SetColor("f1a43e");
			break;
		}
		// The sprite name is built from the attribute type plus one, so the first enum value maps
		// to suffix 1.
		mAttributeStoneSprite.spriteName = "ui_attributestone" + ((int)mWeaponInfo.mAttributeType + 1);
		mAttributeStoneLabel.ForceText(string.Format(Common.numberFormat, mLegendForgeData.nNeedAttributeStone));
		mParentAttributeStone.spriteName = "ui_attributestone" + ((int)mWeaponInfo.mAttributeType + 1);
		// The preview always shows level 1 of the grade's maximum, with a full exp bar below.
		mLevelLabel.text = string.Format("Lv.{0}/{1}", 1, Common.MaxLevel[(int)(mWeaponInfo.mGrade - 1)]);
		mExpSlider.value = 1f;
		// Shows averages of each stat's range. Attack uses integer division, so Min 10 and Max 21
		// give 15. Speed uses floats, so 1.0 and 2.0 give 1.5, and DPS is 15 / 1.5 = 10.
		int attack = (mWeaponInfo.mAtt.Min + mWeaponInfo.mAtt.Max) / 2;
		float attackSpeed = (mWeaponInfo.mAttSpeed.Min + mWeaponInfo.mAttSpeed.Max) * 0.5f;
		mDPSValueLabel.text = string.Format(Common.numberFormat, (long)(attack / attackSpeed));
		mAttackValueLabel.text = string.Format("{0}~{1}", mWeaponInfo.mAtt.Min, mWeaponInfo.mAtt.Max);
		mAttackSpeedValueLabel.text = string.Format("{0}~{1}", mWeaponInfo.mAttSpeed.Min, mWeaponInfo.mAttSpeed.Max);
		int criticalPercent = (mWeaponInfo.mCriticalPercent.Min + mWeaponInfo.mCriticalPercent.Max) / 2;
		mCriticalPercentValueLabel.text = string.Format(Common.PercentFormat, criticalPercent);
		int critical = (mWeaponInfo.mCritical.Min + mWeaponInfo.mCritical.Max) / 2;
		mCriticalValueLabel.text = string.Format("+{0}%", critical);
		mSPointLabel.ForceText(string.Format(Common.numberFormat, mLegendForgeData.nCost.Value));
		// Entry 0 never shows the lock. Every other entry is unlocked only when all three
		// condition slots pass.
		if (mObjectIndex == 0)
		{
			if (mBuyLockObject != null)
			{
				mBuyLockObject.SetActive(value: false);
			}
		}
		else if (ConditionCheck(0) && ConditionCheck(1) && ConditionCheck(2))
		{
			if (mBuyLockObject != null)
			{
				mBuyLockObject.SetActive(value: false);
			}
		}
		else
		{
			mBuyLockObject.SetActive(value: true);
			// All five lock labels are cleared first, because ConditionStringSet fills only the
			// slots matching the number of active conditions.
			for (int i = 0; i < 5; i++)
			{
				mBuyLockLabel[i].text = string.Empty;
			}
			for (int j = 0; j < 3; j++)
			{
				ConditionStringSet(j);
			}
		}
	}

	/// <summary>
	/// Counts the condition slots in use. A slot is in use unless its condition value is -1 or its
	/// target is 0, and the count is 0 to 3.
	/// </summary>
	private int GetConditionCount()
	{
		int count = 0;
		if (mLegendForgeData.nConditionValue1 != -1 && mLegendForgeData.nTarget1 != 0)
		{
			count++;
		}
		if (mLegendForgeData.nConditionValue2 != -1 && mLegendForgeData.nTarget2 != 0)
		{
			count++;
		}
		if (mLegendForgeData.nConditionValue3 != -1 && mLegendForgeData.nTarget3 != 0)
		{
			count++;
		}
		return count;
	}

	/// <summary>
	/// Writes the text for one condition slot into a lock label. The text is wrapped in an NGUI
	/// color tag, with one color for unmet and another for met, and closed with "[-]".
	/// </summary>
	private void ConditionStringSet(int index)
	{
		LegendForgeOpenType legendForgeOpenType = LegendForgeOpenType.GetCount;
		int conditionValue = 0;
		int weaponIndex = 0;
		switch (index)
		{
		case 0:
			legendForgeOpenType = mLegendForgeData.eOpenType1;
			conditionValue = mLegendForgeData.nConditionValue1;
			weaponIndex = mLegendForgeData.nTarget1;
			break;
		case 1:
			legendForgeOpenType = mLegendForgeData.eOpenType2;
			conditionValue = mLegendForgeData.nConditionValue2;
			weaponIndex = mLegendForgeData.nTarget2;
			break;
		case 2:
			legendForgeOpenType = mLegendForgeData.eOpenType3;
			conditionValue = mLegendForgeData.nConditionValue3;
			weaponIndex = mLegendForgeData.nTarget3;
			break;
		}
		// Empty slots are skipped here using the same rule as GetConditionCount, so the label
		// layout below matches the count.
		if (conditionValue == -1 && weaponIndex == 0)
		{
			return;
		}
		// Clears the shared builder so text from an earlier slot does not remain.
		sb.Remove(0, sb.Length);
		if (!ConditionCheck(index))
		{
			sb.Append("[ff4532]");
		}
		else
		{
			sb.Append("[FFFFFF]");
		}
		switch (legendForgeOpenType)
		{
		case LegendForgeOpenType.GetCount:
			// The format arguments are the weapon number, the localized weapon name, the required
			// value and the player's current value.
			sb.Append(string.Format(TextManager.instance.GetText("LegendItemPopup_Condition1Text"), DM.mLegendForgeData.GetWeaponNo(weaponIndex), TextManager.instance.GetText(DM.mWeaponData.GetWeaponInfo(weaponIndex).mName), conditionValue, DataManager.instance.GetLegendForgeItemNow(weaponIndex, legendForgeOpenType)));
			break;
		case LegendForgeOpenType.Reinforce:
			sb.Append(string.Format(TextManager.instance.GetText("LegendItemPopup_Condition2Text"), DM.mLegendForgeData.GetWeaponNo(weaponIndex), TextManager.instance.GetText(DM.mWeaponData.GetWeaponInfo(weaponIndex).mName), conditionValue, DataManager.instance.GetLegendForgeItemNow(weaponIndex, legendForgeOpenType)));
			break;
		}
		sb.Append("[-]");
		// Centers the lines in the five labels. One condition goes to label 2. Two go to labels 1
		// and 3, with slot 0 first. Three go to labels 0, 2 and 4.
		switch (GetConditionCount())
		{
		case 1:
			mBuyLockLabel[2].ForceText(sb.ToString());
			break;
		case 2:
			if (index == 0)
			{
				mBuyLockLabel[1].ForceText(sb.ToString());
			}
			else
			{
				mBuyLockLabel[3].ForceText(sb.ToString());
			}
			break;
		case 3:
			if (index == 0)
			{
				mBuyLockLabel[0].ForceText(sb.ToString());
			}
			else if (index == 1)
			{
				mBuyLockLabel[2].ForceText(sb.ToString());
			}
			else
			{
				mBuyLockLabel[4].ForceText(sb.ToString());
			}
			break;
		}
	}

	/// <summary>
	/// True when the player's current value for the slot's target weapon and open type is at least
	/// the condition value. Unknown open types count as not met.
	/// </summary>
	private bool ConditionCheck(int index)
	{
		LegendForgeOpenType legendForgeOpenType = LegendForgeOpenType.GetCount;
		int conditionValue = 0;
		int weaponIndex = 0;
		switch (index)
		{
		case 0:
			legendForgeOpenType = mLegendForgeData.eOpenType1;
			conditionValue = mLegendForgeData.nConditionValue1;
			weaponIndex = mLegendForgeData.nTarget1;
			break;
		case 1:
			legendForgeOpenType = mLegendForgeData.eOpenType2;
			conditionValue = mLegendForgeData.nConditionValue2;
			weaponIndex = mLegendForgeData.nTarget2;
			break;
		case 2:
			legendForgeOpenType = mLegendForgeData.eOpenType3;
			conditionValue = mLegendForgeData.nConditionValue3;
			weaponIndex = mLegendForgeData.nTarget3;
			break;
		}
		switch (legendForgeOpenType)
		{
		case LegendForgeOpenType.GetCount:
			if (DataManager.instance.GetLegendForgeItemNow(weaponIndex, legendForgeOpenType) >= conditionValue)
			{
				return true;
			}
			return false;
		case LegendForgeOpenType.Reinforce:
			if (DataManager.instance.GetLegendForgeItemNow(weaponIndex, legendForgeOpenType) >= conditionValue)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}

	public void Refresh()
	{
		Setting(mObjectIndex);
	}

	/// <summary>
	/// Handles the server reply to ClickBuyButton's request. Touch blocking and the buying flag are
	/// cleared first, whatever the reply is.
	/// </summary>
	private void GambleCallback(HDNetwork.HDNetworkCode netCode, string strResult)
	{
		DataManager.instance.TouchBlock(block: false, showProgress: false);
		DataManager.instance.mStoreBuyingFlag = false;
		switch (netCode)
		{
		case HDNetwork.HDNetworkCode.NetworkSuccess:
		{
			LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(strResult);
			// Result values not listed here only unblock input. The same happens for network codes
			// other than success, poor and not reachable.
			switch (int.Parse(jsonData["result"].ToString()))
			{
			case 0:
			{
				// Success: costs are deducted only now, so a failed request leaves the player's
				// rebirth points and stones untouched.
				DataManager.instance.IsAbusingUser = false;
				DataManager.instance.sActionCount.Value++;
				HDNetwork.NetworkManager.instance.Web_Request(new Web_ActionCount(null), false);
				DataManager.instance.useRebirthPoint(mLegendForgeData.nCost.Value);
				DataManager.instance.useAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType, mLegendForgeData.nNeedAttributeStone);
				DataManager.instance.BuidingExpUp(BuildingType.LegendLab, Common.LegendLabPoint_Gamble3);
				int inventoryIndex = DataManager.instance.AddGambleItem(mNowGambleUO);
				CombinationResultPopup combinationResultPopup = HDPopup.PopupManager.instance.CreatePopup<CombinationResultPopup>(PopupType.CombinationResultPopup);
				combinationResultPopup.Setting(inventoryIndex, ItemGambleType.Legend);
				combinationResultPopup.mLegendIndex = mWeaponInfo.mIndex;
				// Adds lab exp a second time, with a bonus chosen by weapon grade.
				DataManager.instance.BuidingExpUp(BuildingType.LegendLab, Common.LegendForgeHouseAccPointForGrade[(int)mWeaponInfo.mGrade - 3]);
				if (mWeaponInfo.mGrade > WeaponGrade.Legendary)
				{
					DataManager.instance.sendGetSuperItem(DataManager.instance.mNickName, "Legend", mWeaponInfo.mIndex, mWeaponInfo.mName, mLegendForgeData.nCost.Value);
				}
				// Announces the new item in chat as a small JSON object holding name, type and
				// index.
				if (HDChat.instance.CanChat())
				{
					StringBuilder stringBuilder = new StringBuilder();
					LitJson.JsonWriter jsonWriter = new LitJson.JsonWriter(stringBuilder);
					jsonWriter.WriteObjectStart();
					jsonWriter.WritePropertyName("name");
					jsonWriter.Write(DataManager.instance.mNickName);
					jsonWriter.WritePropertyName("type");
					jsonWriter.Write(3);
					jsonWriter.WritePropertyName("index");
					jsonWriter.Write(mWeaponInfo.mIndex);
					jsonWriter.WriteObjectEnd();
					HDChat.instance.Send(stringBuilder.ToString(), false, string.Empty);
				}
				// Saves after all the changes above so they are written together.
				DataManager.instance.SaveDataFile();
				break;
			}
			case -10:
			{
				// Marks the user as blocked and offers BlockYes, which opens the VocPopup once.
				DataManager.instance.IsAbusingUser = true;
				SelectPopup selectPopup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
				selectPopup.Setting(TextManager.instance.GetText("BlockTitleText"), TextManager.instance.GetText("BlockCommentText"), isPlayCancel: true, BlockYes, null, false);
				break;
			}
			case -1:
			{
				SelectPopup selectPopup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
				selectPopup.Setting(TextManager.instance.GetText("NetworkErrorTitleText"), TextManager.instance.GetText("NetworkErrorCommentText"), isPlayCancel: true, ErrorCallback, null, false);
				break;
			}
			case -2:
			{
				DataManager.instance.sAbusingCount.Value++;
				Model.Slack slack = new Model.Slack();
				slack.PushAbusing(Model.Slack.Channel.Abusing);
				// Takes the action count from the server reply so the local counter matches the
				// server's before saving.
				DataManager.instance.sActionCount.Value = int.Parse(jsonData["action_count"].ToString());
				DataManager.instance.SaveDataFile();
				SelectPopup selectPopup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
				selectPopup.Setting(TextManager.instance.GetText("AbusingTitleText"), TextManager.instance.GetText("AbusingCommentText"), isPlayCancel: true, AbusingCheckYes, null, true);
				break;
			}
			case -4:
				HDPopup.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("SignTokenErrorText"), isError: false, PopupAddType.Overlap);
				break;
			}
			break;
		}
		case HDNetwork.HDNetworkCode.NetworkPoor:
		case HDNetwork.HDNetworkCode.NotReachable:
			HDPopup.PopupManager.instance.CreateTextPopup(TextManager.instance.GetText("Common_NetworkError"), isError: false, PopupAddType.Overlap);
			break;
		}
	}

	/// <summary>
	/// Checks run in order: a full inventory first (which gives its own advice), then rebirth
	/// points, then stones for the weapon's attribute. Only the first failure is reported.
	/// </summary>
	public void ClickBuyButton()
	{
		if (DataManager.instance.isInventoryFullAndAdvice(0))
		{
			return;
		}
		if (DM.sRebirthPoint64.Value < mLegendForgeData.nCost.Value)
		{
			HDPopup.PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_RebirthPointLack"), false);
		}
		else if (DM.getAttributeGoods(AttributeGoodsType.Stone, mWeaponInfo.mAttributeType) < mLegendForgeData.nNeedAttributeStone)
		{
			HDPopup.PopupManager.instance.CreateToast(TextManager.instance.GetText("Common_AttributeStoneLack"), false);
		}
		else
		{
			// Input is blocked until GambleCallback runs, so the purchase cannot be sent twice.
			DataManager.instance.TouchBlock(block: true, showProgress: true);
			mNowGambleUO = DM.BuyNetworkLegendItem(mWeaponInfo.mIndex);
			// The token and logger values are escaped because they may contain characters that are
			// not allowed in a URL. The cost is sent as usecash with behavior LegendBuy.
			string url = string.Format("{0}?uuid={1}&action_count={2}&token={3}&playtime={4}&nowcash={5}&getcash={6}&usedcash={7}&buycash={8}&code={9}&appversion={10}&behavior={11}&usecash={12}&logger={13}&ij={14}&sp={15}&purchase_count={16}", Common.commonURL + "profiles/action", DataManager.instance.UniqueID, DataManager.instance.sActionCount.Value, System.Uri.EscapeDataString(DataManager.instance.mServerConfirmToken), DataManager.instance.sTotalPlayLongTime.Value, DataManager.instance.sCash.Value, DataManager.instance.sGetTotalMagicStone.Value, DataManager.instance.sUseTotalMagicStone.Value, DataManager.instance.sBuyTotalMagicStone.Value, Model.HDAppCheck.GetCode(), Common.Version, "LegendBuy", mLegendForgeData.nCost.Value, System.Uri.EscapeDataString(NativeManager.Logger), DataManager.instance.ijCount.Value, DataManager.instance.spCount.Value, DataManager.instance.pcCount.Value);
			HDNetwork.NetworkManager.instance.DirectWeb_Request(url, GambleCallback);
			DataManager.instance.mStoreBuyingFlag = true;
			HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.LegendItemGet, 1f);
		}
	}

	private void BlockYes()
	{
		if (vocCount == 0)
		{
			HDPopup.PopupManager.instance.CreatePopup<VocPopup>(PopupType.VocPopup);
			vocCount++;
		}
	}

	private void AbusingCheckYes()
	{
		HDPopup.PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
	}

	private void ErrorCallback()
	{
		HDPopup.PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
	}
}
