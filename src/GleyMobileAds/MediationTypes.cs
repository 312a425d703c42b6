/*
 * Two mediation modes, Order and Weight; Order is 0 and is the default.
 */
namespace GleyMobileAds
{
    public enum MediationTypes
    {
        Order,
        Weight
    }
}
