/*
 * Purchase product kinds: consumable, non-consumable or subscription; Consumable is 0.
 */
namespace GleyEasyIAP
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }
}
