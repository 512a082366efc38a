using Enemies;
using UnityEngine;

namespace Items
{
    /// <summary>
    /// A shot that flies by the impulse its weapon gave it. It hurts the first enemy it touches and
    /// is gone, passes through the player and everything else, and removes itself after lifeTime
    /// seconds when it hits nothing.
    /// </summary>
    public class NormalProjectile : MonoBehaviour
    {
        public GameObject player;
        public float damage;
        public float force;
        public Vector2 direction;

        [SerializeField] private float lifeTime = 3f;

        void Start()
        {
            Destroy(gameObject, lifeTime);
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (HitEnemy(col, damage, direction * force))
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Hurts a solid body on the Enemies layer as WeaponItem.AttackSurroundings does: through
        /// Enemy with knockback where it has one, else through its Health. Returns whether it hit.
        /// </summary>
        public static bool HitEnemy(Collider2D col, float damage, Vector2 knockback)
        {
            if (col.isTrigger || col.gameObject.layer != LayerMask.NameToLayer("Enemies"))
            {
                return false;
            }

            var enemy = col.GetComponent<Enemy>();
            var health = col.GetComponent<Health.Health>();
            if (enemy != null)
            {
                enemy.TakeDamage(damage, knockback);
            }
            else if (health != null)
            {
                health.TakeDamage(damage);
            }

            return enemy != null || health != null;
        }
    }
}
