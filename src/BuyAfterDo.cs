/// <summary>
/// What PurchaserManager does after a purchase went through.
/// </summary>
public delegate void BuyAfterDo();
