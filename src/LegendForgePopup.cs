/*
 * Drives the legend forge list popup. It shows rebirth points and cash, and lets the player open
 * LegendForgeItemPopup for an entry or buy reinforce items with cash after a confirmation. The
 * list uses seven LegendItemCell objects that UpdatePopup recycles as the content scrolls. The
 * range of that recycling is set by Setting, which must run before scrolling starts.
 */
using HDDefine;
using HDSound;
using UnityEngine;

public class LegendForgePopup : HDPopup.PopupBase
{
	[SerializeField]
	public HDLabel GoldLabel;

	[SerializeField]
	public HDLabel CashLabel;

	[SerializeField]
	public Transform LegendForgeTrans;

	[SerializeField]
	public UIPanel LegendForgePanel;

	[SerializeField]
	public UIScrollView LegendForgeScrollView;

	[SerializeField]
	public UIGrid LegendForgeGrid;

	[SerializeField]
	public LegendItemCell[] vLegendItemCell;

	/// <summary>
	/// Number of rows crossed since the last frame, computed in UpdatePopup.
	/// </summary>
	private int InvenCellPlusMinus;

	private Vector2 LegendForgeCellSize;

	private DataManager DM;

	private long mInventoryRebirthPoint;

	private long mInventoryCash;

	public HDButton CloseButton;

	/// <summary>
	/// Reinforce item chosen in BuyReinforceItem, read later by CompleteBuyReinforece.
	/// </summary>
	private int ReinforceItemSelectIndex;

	/// <summary>
	/// Scroll position counter used by UpdatePopup. It starts at 2, and the highest data index on
	/// screen is this value plus 4.
	/// </summary>
	private int LegendForgeCellIndex = 2;

	private int LegendForgeCellIndexMax = 2;

	protected override void InitializePopup()
	{
		m_MeObject = base.gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition>();
		m_TweenRotation = GetComponentInChildren<TweenRotation>();
		m_TweenScale = GetComponentInChildren<TweenScale>();
		m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
		m_BackTweenAlpha = BackgroundSprite.GetComponent<TweenAlpha>();
		m_Panel = GetComponent<UIPanel>();
		BackgroundObject = base.transform.Find("BackgroundPanel").gameObject;
		SetAppearAnimationType(PopupAnimationType.Scale2);
		DM = DataManager.instance;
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
		// Puts the scroll panel one depth above this popup and its render queue ten higher, so the
		// list draws over the popup background.
		LegendForgePanel.depth = m_Panel.depth + 1;
		LegendForgePanel.sortingOrder = m_Panel.sortingOrder;
		LegendForgePanel.startingRenderQueue = m_Panel.startingRenderQueue + 10;
	}

	protected override void DisablePopup()
	{
	}

	/// <summary>
	/// Recycles cells while scrolling. When the content moves past a row, the top cell is moved
	/// down seven cell heights and given the next data index. Scrolling back reverses this, and the
	/// loops stop at the upper limit LegendForgeCellIndexMax or the floor of 2.
	/// </summary>
	protected override void UpdatePopup()
	{
		// Example: at counter 2, scrolling past twice the cell height moves cell (2-2)%7 = 0 seven
		// cells down and gives it index 3+5-1 = 7, one past the 0 to 6 filled at start.
		if (LegendForgeTrans.localPosition.y > LegendForgeCellIndex * LegendForgeCellSize.y && LegendForgeCellIndexMax > LegendForgeCellIndex)
		{
			InvenCellPlusMinus = Mathf.CeilToInt((LegendForgeTrans.localPosition.y - LegendForgeCellIndex * LegendForgeCellSize.y) / LegendForgeCellSize.y);
			for (int i = 0; i < InvenCellPlusMinus; i++)
			{
				if (LegendForgeCellIndexMax == LegendForgeCellIndex)
				{
					break;
				}
				// The array index cycles 0 to 6, so each cell is reused every seven steps.
				LegendItemCell legendItemCell = vLegendItemCell[(LegendForgeCellIndex - 2) % 7];
				Vector3 localPosition = legendItemCell.CellTrans.localPosition;
				localPosition.y -= LegendForgeCellSize.y * 7f;
				legendItemCell.CellTrans.localPosition = localPosition;
				LegendForgeCellIndex++;
				legendItemCell.Init(LegendForgeCellIndex + 5 - 1);
			}
			// Bounds are refreshed after cells move, and the spring is turned off so it does not
			// pull the content back.
			LegendForgeScrollView.UpdateBounds();
			LegendForgeScrollView.DisableSpring();
		}
		else
		{
			// At the floor of 2 there are no recycled cells left to move back up.
			if (LegendForgeCellIndex <= 2)
			{
				return;
			}
			if (LegendForgeTrans.localPosition.y < (LegendForgeCellIndex - 1) * LegendForgeCellSize.y)
			{
				InvenCellPlusMinus = Mathf.CeilToInt(((LegendForgeCellIndex - 1) * LegendForgeCellSize.y - LegendForgeTrans.localPosition.y) / LegendForgeCellSize.y);
				for (int j = 0; j < InvenCellPlusMinus; j++)
				{
					if (LegendForgeCellIndex == 2)
					{
						break;
					}
					// This reverses the forward step. At counter 3, cell 7%7 = 0 moves up and gets
					// index 2-2 = 0 again.
					LegendItemCell legendItemCell = vLegendItemCell[(LegendForgeCellIndex + 4) % 7];
					Vector3 localPosition = legendItemCell.CellTrans.localPosition;
					localPosition.y += LegendForgeCellSize.y * 7f;
					legendItemCell.CellTrans.localPosition = localPosition;
					LegendForgeCellIndex--;
					legendItemCell.Init(LegendForgeCellIndex - 2);
				}
				LegendForgeScrollView.UpdateBounds();
				LegendForgeScrollView.DisableSpring();
			}
		}
	}

	protected override void LateUpdatePopup()
	{
		if (HDPopup.PopupManager.instance.GetTopDepthPopupType() != ePopupType)
		{
			return;
		}
		if (mInventoryRebirthPoint != DM.sRebirthPoint64.Value)
		{
			GoldLabel.text = string.Format(Common.numberFormat, DM.sRebirthPoint64.Value);
			mInventoryRebirthPoint = DM.sRebirthPoint64.Value;
		}
		if (mInventoryCash != DM.sCash.Value)
		{
			CashLabel.text = string.Format(Common.numberFormat, DM.sCash.Value);
			mInventoryCash = DM.sCash.Value;
		}
	}

	public void Setting()
	{
		GoldLabel.text = string.Format(Common.numberFormat, DM.sRebirthPoint64.Value);
		CashLabel.text = string.Format(Common.numberFormat, DM.sCash.Value);
		// Upper limit for the counter. For example, 41 entries give 40/4 - 4 = 6.
		LegendForgeCellIndexMax = (DM.mLegendForgeData.GetCount() - 1) / 4 - 4;
		LegendForgeCellIndex = 2;
		InvenCellPlusMinus = 0;
		LegendForgeInitialize();
	}

	private void LegendForgeInitialize()
	{
		// Scale is the background width over 720, capped by the screen width. At 720 wide the
		// cells are 660 by 205. On a 540 wide screen the scale is 0.75, giving 495 by 153.75, and
		// the widget height becomes 153 after truncation.
		float scale = MainBackgroundSprite.width / 720f;
		if (DM.ScreenSize.x < MainBackgroundSprite.width)
		{
			scale = DM.ScreenSize.x / 720f;
		}
		LegendForgeCellSize = new Vector2(660f * scale, 205f * scale);
		LegendForgeGrid.cellWidth = LegendForgeCellSize.x;
		LegendForgeGrid.cellHeight = LegendForgeCellSize.y;
		for (int i = 0; i < vLegendItemCell.Length; i++)
		{
			vLegendItemCell[i].GetComponent<UIWidget>().width = (int)LegendForgeCellSize.x;
			vLegendItemCell[i].GetComponent<UIWidget>().height = (int)LegendForgeCellSize.y;
		}
		LegendForgeGrid.Reposition();
		// The grid is repositioned and the scroll reset before the seven cells are given data
		// indexes 0 to 6.
		LegendForgeScrollView.ResetPosition();
		for (int j = 0; j < 7; j++)
		{
			vLegendItemCell[j].Init(j);
		}
	}

	private void InventoryRefresh()
	{
		for (int i = 0; i < 7; i++)
		{
			vLegendItemCell[i].Refresh();
		}
	}

	public void SelectItem(GameObject io)
	{
		LegendForgeObject forgeObject = io.GetComponent<LegendForgeObject>();
		// An index of -1 means the object has no entry, so no detail popup opens.
		if (forgeObject.mObjectIndex != -1)
		{
			HDPopup.PopupManager.instance.CreatePopup<LegendForgeItemPopup>(PopupType.LegendForgeItemPopup).Setting(forgeObject.mObjectIndex);
		}
	}

	public void ClickBuyReinforceItem1()
	{
		BuyReinforceItem(0);
	}

	public void ClickBuyReinforceItem2()
	{
		BuyReinforceItem(1);
	}

	public void ClickBuyReinforceItem3()
	{
		BuyReinforceItem(2);
	}

	public void ClickBuyReinforceItem4()
	{
		BuyReinforceItem(3);
	}

	public void ClickBuyReinforceItem5()
	{
		BuyReinforceItem(4);
	}

	public void ClickBuyReinforceItem6()
	{
		BuyReinforceItem(5);
	}

	private void BuyReinforceItem(int selectindex)
	{
		if (!DataManager.instance.isInventoryFullAndAdvice(0))
		{
			// The chosen index is stored because the confirm callback takes no arguments. Texts
			// show the index plus one, together with its cash price.
			ReinforceItemSelectIndex = selectindex;
			HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup).Setting(string.Format(HDTextLanguage.TextManager.instance.GetText("HammerBuyTitleText"), ReinforceItemSelectIndex + 1), string.Format(HDTextLanguage.TextManager.instance.GetText("HammerBuyCommentText"), ReinforceItemSelectIndex + 1, Common.BuyReinforceItem[ReinforceItemSelectIndex]), isPlayCancel: false, CompleteBuyReinforece, Cancel, true);
		}
	}

	private void CompleteBuyReinforece()
	{
		// Cash is checked at confirmation time rather than when the dialog opened.
		if (DataManager.instance.sCash.Value >= Common.BuyReinforceItem[ReinforceItemSelectIndex])
		{
			DataManager.instance.useCash(Common.BuyReinforceItem[ReinforceItemSelectIndex]);
			DataManager.instance.BuyItemSelect(Common.ReinforceItemStartIndex + ReinforceItemSelectIndex);
			HDPopup.PopupManager.instance.CreateToast(HDTextLanguage.TextManager.instance.GetText("Common_BuyComplete"), false);
			DataManager.instance.BuidingExpUp(BuildingType.LegendLab, Common.LegendForgeHouseAccPointForGrade[0]);
			HDPopup.PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
			return;
		}
		// Reuses the confirmation popup if it is still open, and otherwise creates a new one, to
		// show the not enough cash message with a shop option.
		SelectPopup popup = HDPopup.PopupManager.instance.GetPopup<SelectPopup>(PopupType.SelectPopup);
		if (popup == null)
		{
			popup = HDPopup.PopupManager.instance.CreatePopup<SelectPopup>(PopupType.SelectPopup);
		}
		popup.Setting(HDTextLanguage.TextManager.instance.GetText("MagicStoneLackTitleText"), string.Format(HDTextLanguage.TextManager.instance.GetText("MagicStoneLackCommentText")), isPlayCancel: false, DataManager.instance.MagicStoneLackGotoShop, Cancel, true);
	}

	private void Cancel()
	{
		HDPopup.PopupManager.instance.CloseSelectPopup(PopupType.SelectPopup);
	}
}
