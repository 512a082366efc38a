/*
 * Callback signature for level-up notifications, passing a level as long.
 */
namespace Player
{
    public delegate void OnLevelUpDelegate(long level);
}
