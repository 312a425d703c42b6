/*
 * Two mediation strategies, by order or by percentage; OrderMediation is 0.
 */
namespace GleyMobileAds
{
    public enum SupportedMediation
    {
        OrderMediation,
        PercentMediation
    }
}
