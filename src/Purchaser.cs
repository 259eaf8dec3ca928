using System;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
#if UNITY_IOS
using UnityEngine.Purchasing.Security;
#endif
using HDR;
using HDL;
using HDModel;
using CodeStage.AntiCheat.ObscuredTypes;
using HDK;
//インアップ一覧
public class Purchaser : MonoBehaviour
{

    private PurchaserWorker m_worker;

    public static Purchaser s_instance = null;

    /// <summary>
    /// 外部公開される購入完了用のデリゲート形式。
    /// 
    /// なぜ必要か：
    /// PremiumMarketContentsManagerが外部公開されて
    /// Awakeで読み込まれた初期化が終了する前に利用され
    /// 多数のNULLエラーが出るのを避けるため
    /// </summary>
    /// <param name="product"></param>
    /// <param name="succeed"></param>
    public delegate void PurchaseResultDelegator(IAPProduct product, Boolean succeed);

    /// <summary>
    /// 初期化状態
    /// </summary>
    /// <value>The instance.</value>
    public static Purchaser Instance { get { return s_instance; } }

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_worker = new Model.PurchaserUnityAndroid();
        m_worker.SetPurchaseCallback(HDStore.StoreManager.instance.PurchaseDelegator);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // 購入内部管理Worker update
        if (null != m_worker)
        {
            m_worker.Update();
        }
    }        

    public String Price(IAPProduct item)
    {
        if (m_worker != null)
        {
            return m_worker.Price(item);
        }
        else
        {
            return "-";
        }
    }
     

	/// <summary>
	/// 購入を始める。
	/// </summary>
	/// <param name="product">商品ID</param>
	public void BuyProduct(IAPProduct product) {

        HDStore.StoreManager.instance.m_bNowBuyFlag = true;

        DataManager.instance.misPurchasing = true;
        if (m_worker != null) {
			m_worker.BuyProduct(product);
		}
	}
    
    /// <summary>
    /// ブランド名と商品IDの対応表。
    /// なんかベンダーごとにIDが違うから調整入れた。
    /// </summary>
    public abstract class IAPProductDesc {

        protected static PairSet<IAPProduct, String> pairSet = new PairSet<IAPProduct, String>();

        static IAPProductDesc() {
            pairSet.Add(IAPProduct.GEM_01, "ps.premium.gem.01");
            pairSet.Add(IAPProduct.GEM_02, "ps.premium.gem.02");
            pairSet.Add(IAPProduct.GEM_03, "ps.premium.gem.03");
            pairSet.Add(IAPProduct.GEM_04, "ps.premium.gem.04");
            pairSet.Add(IAPProduct.GEM_EVENT_01, "ps.premium.gem.event.01");
            pairSet.Add(IAPProduct.GEM_EVENT_02, "ps.premium.gem.event.02");
            pairSet.Add(IAPProduct.PACKAGE_BEGINNER_01, "ps.premium.package.beginner.01");
            pairSet.Add(IAPProduct.PACKAGE_BEGINNER_02, "ps.premium.package.beginner.02");
            pairSet.Add(IAPProduct.PACKAGE_BEGINNER_03, "ps.premium.package.beginner.03");
            pairSet.Add(IAPProduct.PACKAGE_BEGINNER_04, "ps.premium.package.beginner.04");
            pairSet.Add(IAPProduct.AUTO_ITEM, "ps.premium.auto.item");
        }

        public abstract String GetCode(IAPProduct product);

        public abstract IAPProduct GetCode(String product);
    }

	/// <summary>
	/// 商品ID。
	/// </summary>
	public enum IAPProduct {

        GEM_01 = 0x0000,                          // ジェム
        GEM_02,                          // ジェム
        GEM_03,                          // ジェム
        GEM_04,                          // ジェム
        GEM_EVENT_01,                     //イベント限定ジェム
        GEM_EVENT_02,                     //イベント限定ジェム
        PACKAGE_BEGINNER_01,              //太古遺産パック
        PACKAGE_BEGINNER_02,              //太古遺産パック
        PACKAGE_BEGINNER_03,              //太古遺産パック
        PACKAGE_BEGINNER_04,              //太古遺産パック
        AUTO_ITEM,

        // Terminator
		NUMBER_OF_PRODUCTS,
	}

}
