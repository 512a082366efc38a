using System.Linq;
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions in the form of the Input System's generated wrapper: one map for the
/// player and one for the slot bar, each action bound to its control.
/// </summary>
public class InputActions
{
    public readonly PlayerActions Player = new PlayerActions();
    public readonly InventoryActions Inventory = new InventoryActions();

    public abstract class Actions
    {
        private readonly InputActionMap _map;

        protected Actions(params InputAction[] actions)
        {
            _map = new InputActionMap(actions);
        }

        public InputActionMap Get()
        {
            return _map;
        }

        public void Enable()
        {
            _map.Enable();
        }

        public void Disable()
        {
            _map.Disable();
        }
    }

    public class PlayerActions : Actions
    {
        public PlayerActions() : base(
            new InputAction("Esc", "<Keyboard>/escape"),
            new InputAction("Move", "<Keyboard>/w", "<Keyboard>/s", "<Keyboard>/a", "<Keyboard>/d"),
            new InputAction("Run", "<Keyboard>/shift"),
            new InputAction("Attack", "<Keyboard>/space"))
        {
        }

        public InputAction Esc => Get()["Esc"];
        public InputAction Move => Get()["Move"];
        public InputAction Run => Get()["Run"];
        public InputAction Attack => Get()["Attack"];
    }

    public class InventoryActions : Actions
    {
        // Item1 to Item9 sit on the keys 1 to 9.
        public InventoryActions() : base(Enumerable.Range(1, 9)
            .Select(i => new InputAction("Item" + i, "<Keyboard>/" + i))
            .Append(new InputAction("NextItem", "<Keyboard>/e"))
            .Append(new InputAction("PrevItem", "<Keyboard>/q"))
            .Append(new InputAction("ItemSelection", "<Mouse>/scroll/y"))
            .ToArray())
        {
        }

        public InputAction NextItem => Get()["NextItem"];
        public InputAction PrevItem => Get()["PrevItem"];
        public InputAction ItemSelection => Get()["ItemSelection"];
    }
}
