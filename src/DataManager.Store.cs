using System;
using UnityEngine;
using HDPopup;

/// <summary>
/// The store: the kept Purchaser object and the way to the shop.
/// </summary>
public partial class DataManager
{
    /// <summary>
    /// True while a purchase waits for the store's answer.
    /// </summary>
    [NonSerialized] public bool misPurchasing;

    /// <summary>
    /// The yes of a lack-of-cash popup: closes it and opens the shop.
    /// </summary>
    public void MagicStoneLackGotoShop()
    {
        PopupManager.instance.CloseSelectPopup(HDDefine.PopupType.SelectPopup);
        PopupManager.instance.CreatePopup<ShopPopup>(HDDefine.PopupType.ShopPopup).Setting();
    }

    partial void AwakeStore()
    {
        if (Purchaser.Instance == null)
        {
            GameObject obj = new GameObject("Purchaser");
            DontDestroyOnLoad(obj);
            obj.AddComponent<Purchaser>();
        }
    }
}
