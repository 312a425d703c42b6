/// <summary>
/// Three shop sections; SpecialOffers is 0, the default for unset fields.
/// </summary>
public enum ShopType { SpecialOffers, Coins, Credits }
