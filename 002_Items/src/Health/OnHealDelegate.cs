/*
 * Callback signature for heal notifications that carry the healed amount.
 */
namespace Health
{
    public delegate void OnHealDelegate(float heal);
}
