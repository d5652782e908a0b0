/*
 * Kinds of ad event: shown, closed, finished and failed.
 */
namespace Game.Services
{
    public enum AdManagerEventType
    {
        AdShown,
        AdClosed,
        AdFinished,
        AdFailed
    }
}
