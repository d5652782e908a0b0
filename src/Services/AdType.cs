/*
 * Kinds of ad: Interstitial, the zero default, and Rewarded.
 */
namespace Game.Services
{
    public enum AdType
    {
        Interstitial,
        Rewarded
    }
}
