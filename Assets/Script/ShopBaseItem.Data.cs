/// <summary>
/// The product a shop entry sells.
/// </summary>
public partial class ShopBaseItem
{
    public IapItem iapItem;
}
