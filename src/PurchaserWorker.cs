/// <summary>
/// One store platform's purchase flow, run by Purchaser; results go to the purchase callback.
/// </summary>
public abstract class PurchaserWorker
{
    protected Purchaser.PurchaseResultDelegator mPurchaseCallback;

    public void SetPurchaseCallback(Purchaser.PurchaseResultDelegator callback)
    {
        mPurchaseCallback = callback;
    }

    /// <summary>
    /// Called each frame: reports the purchases that ended since the last call.
    /// </summary>
    public abstract void Update();

    public abstract string Price(Purchaser.IAPProduct product);

    public abstract void BuyProduct(Purchaser.IAPProduct product);
}
