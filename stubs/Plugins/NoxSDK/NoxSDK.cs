// Stand-in of NoxSDK: the store and platform SDK; nothing is sent anywhere and a purchase stays unpaid.
using System;

public class NoxSDK
{
    public static NoxSDK instance = new NoxSDK();

    // the game's answer for a paid purchase, called with the commodity that was bought
    public Action<Enum> mPurchaseSucceed;
    public Enum mPendingPurchase;

    public void Native_Init() { }

    // the store never answers here: the purchase stays pending and unpaid
    public void PurchaseStore(Enum _commodity)
    {
        mPendingPurchase = _commodity;
    }

    // for tests only: the store answers the pending purchase as paid
    public static bool CompletePurchaseForTest()
    {
        Enum commodity = instance.mPendingPurchase;
        if (commodity == null) return false;
        instance.mPendingPurchase = null;
        if (instance.mPurchaseSucceed != null) instance.mPurchaseSucceed(commodity);
        return true;
    }
}
