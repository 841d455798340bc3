/// <summary>
/// State of a shop item: Available is for sale and not seen yet, Bought for sale and seen,
/// Equipped owned. New is an unlocked item, for sale like Available.
/// </summary>
public enum ShopItemState
{
    Lock = 0,
    Available = 1,
    Bought = 2,
    Equipped = 3,
    New = Available
}
