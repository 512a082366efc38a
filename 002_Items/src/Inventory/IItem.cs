/*
 * Contract for items that offer a primary Use and a SecondaryUse action.
 */
namespace Inventory
{
    public interface IItem
    {
        void Use();

        void SecondaryUse();
    }
}
