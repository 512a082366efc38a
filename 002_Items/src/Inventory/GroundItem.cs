/*
 * On Awake, forces the circle collider to be a trigger, shows the sprite from ItemDetails and
 * rolls how many units the item drops.
 */
using UnityEngine;

namespace Inventory
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class GroundItem : MonoBehaviour
    {
        public ItemDetails itemDetails;
        
        [HideInInspector] public int dropCount;
        
        [SerializeField] private SpriteRenderer spriteRenderer;
        private CircleCollider2D _collider;
        
        private void Awake()
        {
            _collider = GetComponent<CircleCollider2D>();
            _collider.isTrigger = true;

            spriteRenderer.sprite = itemDetails.sprite;
            // The integer Random.Range excludes the maximum, so bounds 1 and 3 give 1 or 2; equal
            // bounds return that value.
            dropCount = Random.Range(itemDetails.minDropCount, itemDetails.maxDropCount);
        }
    }
}
