/*
 * Torch item: each Use drops a copy of the Torch prefab at the player's position, or does nothing
 * if the prefab was not found at Start.
 */
using Enemies;
using Inventory;
using Player;
using UnityEngine;

namespace Items
{
    public class Torch : AItem
    {
        private GameObject _torchPrefab;
        
        void Start()
        {
            _torchPrefab = LoadPrefabs.Instance.GetGameObjectByKey("Torch");
        }
        
        public override void Use()
        {
            if (_torchPrefab == null)
            {
                return;
            }
            Instantiate(_torchPrefab, player.transform.position, Quaternion.identity);
        }
    }
}
