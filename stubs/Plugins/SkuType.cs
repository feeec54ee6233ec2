// Stand-in for the billing SDK's product type enum, passed with a purchase request.

/// <summary>
/// Kind of store product: bought once and kept.
/// </summary>
public enum SkuType
{
    NonConsumable
}
