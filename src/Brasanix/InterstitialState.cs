/*
 * Internal three-value status for an interstitial: not ready, load failed or available.
 */
namespace Brasanix
{
    internal enum InterstitialState
    {
        NotReady,
        LoadFailed,
        Available
    }
}
