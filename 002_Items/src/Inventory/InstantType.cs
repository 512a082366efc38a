/*
 * Distinguishes two instant inventory kinds: experience and health.
 */
namespace Inventory
{
    public enum InstantType
    {
        Exp,
        Health
    }
}
