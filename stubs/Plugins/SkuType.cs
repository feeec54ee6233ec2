// Stand-in for the billing SDK's product type enum, passed with a purchase request.

/// <summary>
/// Kind of store product: bought once and kept, or used up and bought again.
/// </summary>
public enum SkuType
{
    NonConsumable,
    Consumable
}
