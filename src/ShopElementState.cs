/// <summary>
/// A shop row is locked until PopupShop unlocks it; only a CanBuy row sells its cat.
/// </summary>
public enum ShopElementState
{
    Lock,
    CanBuy
}
