/*
 * Fills one label per in-app product with the text under the key Common_MagicStone, the product's
 * gem count and its store price, and starts a purchase for a chosen product index. The index is
 * the shared key: label i, StoreManager.ProductGems[i] and Purchaser.IAPProduct value i all
 * describe the same product, so the label array, the gem table and the enum must keep the same
 * order.
 */
using UnityEngine;
using HDTextLanguage;

/// <summary>
/// The shop: each product's gems and store price; the player buys one with BuyProduct(index).
/// </summary>
public class ShopPopup : HDPopup.PopupBase
{
    /// <summary>
    /// Sized from NUMBER_OF_PRODUCTS so each enum value gets a label; Setting walks whatever length
    /// the array ends up with.
    /// </summary>
    public HDLabel[] ProductLabels = new HDLabel[(int)Purchaser.IAPProduct.NUMBER_OF_PRODUCTS];

    public HDButton CloseButton;

    protected override void InitializePopup()
    {
        m_MeObject = gameObject;
        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        // The alpha tween comes from MainBackgroundSprite rather than from this object's children,
        // so that sprite must be assigned before InitializePopup runs.
        m_TweenAlpha = MainBackgroundSprite.GetComponent<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        // Transform.Find gives null when there is no child named BackgroundPanel, and reading
        // .gameObject then throws, so the prefab needs that child.
        BackgroundObject = transform.Find("BackgroundPanel").gameObject;

        SetAppearAnimationType(HDDefine.PopupAnimationType.Scale2);

        DeleteDelegate = ClosePopup;

        CloseButton.NoButtonFlag = true;
    }

    public void Setting()
    {
        for (int i = 0; i < ProductLabels.Length; i++)
        {
            // With a gem count of 100 and a price string of "$0.99", label i reads the stone text,
            // then " x100", two spaces, and "$0.99".
            ProductLabels[i].ForceText(string.Format("{0} x{1}  {2}", TextManager.instance.GetText("Common_MagicStone"), HDStore.StoreManager.ProductGems[i], Purchaser.Instance.Price((Purchaser.IAPProduct)i)));
        }
    }

    public void BuyProduct(int index)
    {
        // Nothing is bought while m_bNowBuyFlag is set; the tap is simply dropped.
        if (!HDStore.StoreManager.instance.m_bNowBuyFlag)
        {
            Purchaser.Instance.BuyProduct((Purchaser.IAPProduct)index);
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
    }
}
