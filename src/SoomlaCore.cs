using Soomla.Store;

/// <summary>
/// The store assets: one item per in-app item, its ItemId the item's purchaseId.
/// </summary>
public class SoomlaCore : IStoreAssets
{
    PurchasableVirtualItem[] goods;

    public SoomlaCore(Items[] items)
    {
        goods = System.Array.ConvertAll(items, item => new PurchasableVirtualItem { ItemId = item.purchaseId });
    }

    public PurchasableVirtualItem[] GetGoods()
    {
        return goods;
    }
}
