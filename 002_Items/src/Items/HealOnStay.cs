/*
 * Heals the player by healAmount every healInterval seconds while the player stays inside this
 * trigger. It stores the player's Health on entry and clears it on exit.
 */
using UnityEngine;
using Player;

namespace Items
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class HealOnStay : MonoBehaviour
    {
        
        [SerializeField] private float healAmount = 1;
        [SerializeField] private float healInterval = 1;
        
        private Health.Health _playerHealth;
        private float _nextHealTime;
        
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (!col.gameObject.CompareTag("Player"))
            {
                return;
            }
         
            _playerHealth = col.gameObject.GetComponent<Health.Health>();
        }

        void Update()
        {
            // The first heal can happen on the first Update after entry, because _nextHealTime may
            // already lie in the past.
            if (_playerHealth == null || Time.time < _nextHealTime)
            {
                return;
            }
            
            _playerHealth.IncreaseHealth(healAmount);
            _nextHealTime = Time.time + healInterval;
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (!other.CompareTag("Player"))
            {
                return;
            }

            _playerHealth = null;
        }
    }
}
