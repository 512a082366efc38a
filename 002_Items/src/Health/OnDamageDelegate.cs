/*
 * Callback signature for damage notifications that carry the damage amount.
 */
namespace Health
{
    public delegate void OnDamageDelegate(float damage);
}
