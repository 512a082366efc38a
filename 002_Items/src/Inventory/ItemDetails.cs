/*
 * Asset describing an item: its display data, weight and value, a behaviour object reference,
 * stacking flags and drop-count bounds. It can also carry an instant effect, which UseInstant
 * applies to the player's experience or health.
 */
using Enemies;
using Player;
using UnityEngine;

namespace Inventory
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "ItemDetail", menuName = "Items/New Item Detail", order = 0)]
    public class ItemDetails : ScriptableObject
    {
        [Header("Item Details")] 
        public new string name;
        public Sprite sprite;

        public string description;

        public int weight;
        public int value;

        [Header("Pls put in Scripts/Items thx")] 
        public Object itemBehaviour;
        
        [Header("Stack Behaviour")] 
        public int count;
        public bool isStackable;
        public bool isConsumable;

        [Header("Instant Use")] 
        public bool isInstantUse;
        public InstantType instantType;
        public void UseInstant(GameObject player, int useValue)
        {
            // Without the instant flag the call does nothing, whatever instantType holds.
            if (!isInstantUse)
            {
                return;
            }

            // An InstantType other than Exp or Health does nothing here.
            switch (instantType)
            {
                case InstantType.Exp:
                    PlayerStats.Instance.IncreaseXp(useValue);
                    break;
                case InstantType.Health:
                    // The player object must carry a Health component, and the amount is clamped
                    // to maxHealth by IncreaseHealth.
                    player.GetComponent<Health.Health>().IncreaseHealth(useValue);
                    break;
            }
        }

        [Header("Drop Behaviour")] 
        public int minDropCount = 1;
        public int maxDropCount = 1;
    }
}
