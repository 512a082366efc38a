/*
 * Callback signature for experience-gain notifications, passing an xp amount as long.
 */
namespace Player
{
    public delegate void OnXpGainedDelegate(long xp);
}
