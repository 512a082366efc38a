/*
 * Bomb weapon: each Use places a BombPlacement prefab at the item's position and sets its
 * Explosion's force along the look direction, its damage, radius and fuse time, allowing at most
 * one placement every 0.5 seconds.
 */
using Enemies;
using Inventory;
using UnityEngine;


namespace Items
{
    public class Bomb : WeaponItem
    {
        
        
        private GameObject _bombPlacement;

        private float _placementCooldown = 0.5f;
        private float _nextPlacementTime = 0;
        private float _bombForce = 4f;
        private float _bombDamage = 30f;
        private float _bombRadius = 2.5f;
        private float _bombTime = 3f;
        
        
        void Start()
        {
            SpawnWeapon("BombWeapon");
            _bombPlacement = LoadPrefabs.Instance.GetGameObjectByKey("BombPlacement");
        }

        public override void Use()
        {
            // Cooldown based on Time.time: a bomb placed at 10.0 s blocks further placements until
            // 10.5 s.
            if (Time.time < _nextPlacementTime)
            {
                return;
            }

            var explosion = Instantiate(_bombPlacement, this.transform.position, Quaternion.identity)
                .GetComponent<Explosion>();
            
            explosion.explosionForce = movement.GetVectorFromLookingDirection() * _bombForce;
            explosion.explosionDamage = _bombDamage;
            explosion.explosionRadius = _bombRadius;
            explosion.explosionTime = _bombTime;

            _nextPlacementTime = Time.time + _placementCooldown;
        }
    }
}
