/*
 * Keeps the player's hotbar: a list of ItemDetails mirrored by one UI slot per index, plus a
 * selected index whose item behaviour is added to the player as a component. Awake sets up a
 * single persistent instance and binds number keys, next/previous and scroll input to selection.
 * Start builds the slot UI before the first selection, because selection indexes those slots.
 * Pickups from ground triggers or HandleItemPickup fill stacks or empty slots,
 * RemoveItemFromInventory takes items away, and both redraw the affected slot through UpdateItem.
 */
using System;
using System.Collections.Generic;
using Inventory;
using JetBrains.Annotations;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Player
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class PlayerInventory : MonoBehaviour
    {
        // The max count of unstackable items we want in inventory
        [SerializeField]
        private int maxItems = 9;

        /// <summary>
        /// Entries may be null for empty slots and the list may be shorter than maxItems, so every
        /// read checks both.
        /// </summary>
        [Header("Player Items")]
        [SerializeField]  
        private List<ItemDetails> items;

        /// <summary>
        /// A value of -1 means nothing selected yet; OnItemSelected then skips clearing a previous
        /// slot.
        /// </summary>
        [SerializeField]
        private int currentItem;

        [SerializeField]
        private GameObject itemPrefab;

        [Header("Item Containers")] 
        [SerializeField]
        private GameObject mainHand;

        [SerializeField] 
        private GameObject slashAnchor;

        [Header("Slot Colors")]
        [SerializeField]
        private Color selectedColor = Color.white;
        [SerializeField]
        private Color unselectedColor = Color.black;

        /// <summary>
        /// One UI slot per index from FillInventory, in the same order as items.
        /// </summary>
        private List<GameObject> _uiItems = new();
        
        GameObject _uiItemContainer;
        private InputActions _inputActions;
        /// <summary>
        /// Behaviour added to the player for the selected item; it is destroyed when the selection
        /// moves or the selected item is removed.
        /// </summary>
        [CanBeNull] private AItem _currentItemBehaviourInstance;
        private AudioSource _audioSource;

        public static PlayerInventory Instance;

        public void Awake()
        {
            // A second inventory destroys its own object and keeps the first instance.
            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
            DontDestroyOnLoad(this);

            _inputActions = new InputActions();

            // Expects actions named Item1, Item2 and so on, one per slot.
            for (int i = 0; i < maxItems; i++)
            {
                _inputActions.Inventory.Get()[$"Item{i + 1}"].performed +=
                    (InputAction.CallbackContext ctx) =>
                    {
                        // Takes the single character after "Item", so "Item3" selects index 2;
                        // only names with a one-digit number parse this way.
                        string c = ctx.action.name.Substring(4, 1);
                        OnItemSelected(int.Parse(c) - 1);
                    };
            }

            _inputActions.Inventory.NextItem.performed += (InputAction.CallbackContext ctx) => OnNextItem();
            _inputActions.Inventory.PrevItem.performed += (InputAction.CallbackContext ctx) => OnPreviousItem();
            _inputActions.Inventory.ItemSelection.performed += ctx =>
            {
                // A positive scroll moves forward; zero or negative moves back.
                if (ctx.ReadValue<float>() > 0)
                    OnNextItem();
                else
                    OnPreviousItem();
            };
        }

        public void Start()
        {
            // Needs an object tagged PlayerUI with a child named Items.
            GameObject parentUIElement = GameObject.FindWithTag("PlayerUI");
            _uiItemContainer = parentUIElement.GetChildByName("Items");
            _audioSource = GetComponent<AudioSource>();
            FillInventory();
            OnItemSelected(currentItem);
        }

        private void OnEnable()
        {
            // The ?. covers a duplicate that returned from Awake before creating the actions.
            _inputActions?.Inventory.Enable();
        }

        private void OnDisable()
        {
            _inputActions?.Inventory.Disable();
        }

        void FillInventory()
        {
            for (int i = 0; i < maxItems; i++)
            {
                var instance = Instantiate(itemPrefab, parent: _uiItemContainer.transform);
                // The second Image in the slot prefab is the item icon, so the prefab needs at
                // least two.
                var itemImageComponent = instance.GetComponentsInChildren<Image>()[1];

                ItemDetails item = items.Count > i ? items[i] : null;

                if (items.Count >= i + 1 && item != null)
                {
                    itemImageComponent.enabled = true;
                    itemImageComponent.sprite = item.sprite;
                    itemImageComponent.preserveAspect = true;
                }
                else
                {
                    itemImageComponent.enabled = false;
                }

                _uiItems.Add(instance);
            }
        }

        /// <summary>
        /// Moves the highlight, swaps the attached behaviour and records the new index; empty slots
        /// are highlighted but get no behaviour.
        /// </summary>
        void OnItemSelected(int index)
        {
            // if this is NOT first initialization
            if (currentItem != -1)
            {
                _uiItems[currentItem].GetComponentInChildren<Outline>().effectColor = unselectedColor;
                Destroy(_currentItemBehaviourInstance);
            }

            _uiItems[index].GetComponentInChildren<Outline>().effectColor = selectedColor;

            // The index can exceed the list length, so it is checked before reading the entry.
            if (items.Count - 1 >= index && items[index] != null && items[index].itemBehaviour != null)
            {
                // Resolves the behaviour by name under the Items namespace, e.g. a behaviour named
                // Sword gives "Items.Sword".
                var itemBehaviour = Type.GetType("Items." + items[index].itemBehaviour.name);

                // The as cast leaves null if the added component is not an AItem, and the setup
                // below is then skipped.
                _currentItemBehaviourInstance = gameObject.AddComponent(itemBehaviour) as AItem;

                if (_currentItemBehaviourInstance != null)
                {
                    _currentItemBehaviourInstance.player = gameObject;
                    _currentItemBehaviourInstance.mainHand = mainHand;
                    _currentItemBehaviourInstance.slashAnchor = slashAnchor;
                    _currentItemBehaviourInstance.audioSource = _audioSource;
                }
            }


            currentItem = index;
        }

        /// <summary>
        /// Matches the first non-null entry with this name; an unknown name changes nothing.
        /// </summary>
        public void RemoveItemFromInventory(string itemName)
        {
            int index = items.FindIndex(i => i != null && i.name == itemName);
            
            if(index == -1) return;

            ItemDetails details = items[index];

            // A stack goes down by one per call, and taking the last one clears the slot.
            if (details.isStackable && details.count > 1)
            {
                // E.g. a count of 3 drops to 2 and the slot label shows 2.
                details.count--;
            }
            else
            {
                // Only the selected slot's item has its behaviour attached.
                if (index == currentItem)
                    Destroy(_currentItemBehaviourInstance);
                items[index] = null;
            }

            UpdateItem(index);
            
            
        }

        /// <summary>
        /// Wraps from the last slot to the first, e.g. with 9 slots index 8 gives 9 and then 0;
        /// from -1 it gives 0.
        /// </summary>
        void OnNextItem()
        {
            int newValue = currentItem + 1;

            if (currentItem == maxItems - 1 && newValue == maxItems)
            {
                newValue = 0;
            }

            var i = Mathf.Clamp(newValue, 0, maxItems - 1);
            OnItemSelected(i);
        }

        /// <summary>
        /// Wraps from 0 to the last slot, e.g. 8 with 9 slots; from -1 the clamp gives 0.
        /// </summary>
        void OnPreviousItem()
        {
            int newValue = currentItem - 1;

            if (currentItem == 0 && newValue <= 0)
                newValue = maxItems - 1;

            var i = Mathf.Clamp(newValue, 0, maxItems - 1);
            OnItemSelected(i);
        }

        /// <summary>
        /// Redraws one slot from items; an empty or out-of-range slot only hides its icon.
        /// </summary>
        void UpdateItem(int index)
        {
            ItemDetails item = items.Count > index ? items[index] : null;

            bool doesItemExist = items.Count >= index + 1 && item != null;

            var instance = _uiItems[index];
            var itemImageComponent = instance.GetComponentsInChildren<Image>()[1];

            if (!doesItemExist)
            {
                itemImageComponent.enabled = false;
                return;
            }

            if (item.isStackable)
            {
                TextMeshProUGUI textMesh = instance.GetChildComponentByName<TextMeshProUGUI>("Count");
                if (textMesh != null)
                {
                    // A single item shows no number, so a count of 1 clears the label.
                    textMesh.text = item.count > 1 ? item.count.ToString() : "";
                }
            }

            itemImageComponent.enabled = true;
            itemImageComponent.sprite = item.sprite;
            itemImageComponent.preserveAspect = true;
        }

        public bool HasItemSelected()
        {
            if (currentItem == -1) return false;

            // Is false when the selected index lies past the list end or on an empty slot.
            return items.Count >= currentItem + 1 && items[currentItem] != null;
        }

        [CanBeNull]
        public ItemDetails GetSelectedItem()
        {
            if (HasItemSelected()) return items[currentItem];
            return null;
        }

        [CanBeNull]
        public AItem GetSelectedItemBehaviourReference()
        {
            return _currentItemBehaviourInstance;
        }

        public int GetCurrentItemSlot()
        {
            return currentItem;
        }

        /// <summary>
        /// Counts as full only when all maxItems entries are non-stackable items; any empty or
        /// stackable entry keeps pickups possible.
        /// </summary>
        bool IsInventoryFull()
        {
            return items.Count >= maxItems && items.TrueForAll(details => details != null && !details.isStackable);
        }

        int FindStackableItemIndex(string itemName)
        {
            return items.FindIndex(details =>
                details != null &&
                (details.name == itemName && details.isStackable));
        }

        /// <summary>
        /// Returns -1 when no null gap exists, even if the list is still below maxItems;
        /// HandleItemPickup then appends.
        /// </summary>
        int FindEmptySlot()
        {
            return items.FindIndex(details => details == null);
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // Only GroundItem-tagged colliders are handled, and they must carry a GroundItem
            // component.
            if (!collision.gameObject.CompareTag("GroundItem"))
            {
                return;
            }

            GroundItem itemDetails = collision.GetComponent<GroundItem>();
            // The ground object is removed only when the item was taken, so a refused one stays.
            HandleItemPickup(itemDetails.itemDetails, itemDetails.dropCount,
                () => { Destroy(collision.gameObject); });
        }

        /// <summary>
        /// Checks run in order: instant use, which applies even with a full bar, then fullness,
        /// then an existing stack, then a duplicate by name, then an empty slot or append. onTaken
        /// runs only when the item was taken.
        /// </summary>
        public void HandleItemPickup(ItemDetails item, int dropCount = 1, Action onTaken = null)
        {
            int existingItemIndex = FindStackableItemIndex(item.name);

            if (item.isInstantUse)
            {
                item.UseInstant(gameObject, dropCount);
                onTaken?.Invoke();
                return;
            }

            if (IsInventoryFull())
            {
                return;
            }

            if (existingItemIndex != -1)
            {
                // E.g. holding 2 and picking up 3 gives 5.
                items[existingItemIndex].count += dropCount;
                UpdateItem(existingItemIndex);
                onTaken?.Invoke();
                return;
            }

            // A non-stackable item whose name is already held is refused.
            if (items.FindIndex(details => details != null && details.name == item.name) != -1)
            {
                return;
            }

            // A stackable item that is not held yet starts its stack with the drop count.
            if (item.isStackable)
                item.count = dropCount;

            var emptySlot = FindEmptySlot();
            if (emptySlot != -1)
            {
                items[emptySlot] = item;
                UpdateItem(emptySlot);
                onTaken?.Invoke();
                // If the filled slot is already selected, selecting it again attaches the new
                // item's behaviour.
                if (currentItem == emptySlot)
                {
                    OnItemSelected(emptySlot);
                }
            }
            else if (items.Count < maxItems)
            {
                // With no null gap free, the list grows by one; a full bar takes nothing.
                items.Add(item);
                UpdateItem(items.Count - 1);
                onTaken?.Invoke();
            }
        }
    }
}
