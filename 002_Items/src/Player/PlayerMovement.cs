using Inventory;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Moves the player by the move input, faster while run is held, and keeps the facing of the
    /// last movement. The attack input uses the selected item.
    /// </summary>
    [RequireComponent(typeof(Rigidbody2D))]
    public class PlayerMovement : MonoBehaviour
    {
        [SerializeField] private float speed = 3f;
        [SerializeField] private float runMultiplier = 1.5f;

        private Direction _direction = Direction.Down;
        private InputActions _inputActions;
        private Rigidbody2D _rigidbody;

        private void Awake()
        {
            _rigidbody = GetComponent<Rigidbody2D>();
            _inputActions = new InputActions();
            _inputActions.Player.Attack.performed += ctx => UseSelectedItem();
        }

        private void OnEnable()
        {
            _inputActions.Player.Enable();
        }

        private void OnDisable()
        {
            _inputActions.Player.Disable();
        }

        private void Update()
        {
            Vector2 move = _inputActions.Player.Move.ReadValue<Vector2>();
            _rigidbody.velocity = move * (IsRunning() ? speed * runMultiplier : speed);
            if (move == Vector2.zero)
            {
                return;
            }

            // The larger axis decides the facing, so a diagonal faces sideways.
            if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
            {
                _direction = move.x > 0 ? Direction.Right : Direction.Left;
            }
            else
            {
                _direction = move.y > 0 ? Direction.Up : Direction.Down;
            }
        }

        public bool IsRunning()
        {
            return _inputActions.Player.Run.ReadValue<float>() > 0;
        }

        public Direction GetPlayerDirection()
        {
            return _direction;
        }

        public Vector2 GetVectorFromLookingDirection()
        {
            switch (_direction)
            {
                case Direction.Up:
                    return Vector2.up;
                case Direction.Down:
                    return Vector2.down;
                case Direction.Left:
                    return Vector2.left;
                default:
                    return Vector2.right;
            }
        }

        /// <summary>
        /// An empty slot does nothing; a consumable item goes down by one after each use.
        /// </summary>
        private void UseSelectedItem()
        {
            AItem item = PlayerInventory.Instance.GetSelectedItemBehaviourReference();
            if (item == null)
            {
                return;
            }

            item.Use();
            ItemDetails details = PlayerInventory.Instance.GetSelectedItem();
            if (details != null && details.isConsumable)
            {
                PlayerInventory.Instance.RemoveItemFromInventory(details.name);
            }
        }
    }
}
