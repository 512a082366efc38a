using Enemies;
using Health;
using Player;
using System.Linq;
using UnityEngine;

namespace Items
{
    /// <summary>
    /// Guarantees the AudioSource fetched in Awake exists.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class Explosion : MonoBehaviour
    {
        public float explosionRadius = 3.0f;
        public Vector2 explosionForce = Vector2.zero;
        public float explosionDamage = 30;

        public float explosionTime = 4.0f;
        [SerializeField] AudioClip explosionSound;
        [SerializeField] LayerMask layerMask;

        float _explosionTime;
        GameObject _explosionEffect;
        AudioSource _audioSource;

        void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        void Start()
        {
            _explosionEffect = LoadPrefabs.Instance.GetParticleByKey("Explosion");
            // Absolute deadline: with the default of 4 seconds, the bomb goes off 4 seconds after
            // Start.
            _explosionTime = Time.time + explosionTime;
        }

        void Update()
        {
            // The blast runs only once, because every path below destroys the object.
            if (Time.time < _explosionTime)
                return;

            // Sammle alle Collider im Umkreis um den Punkt die 2D Colldier sein müssen
            Collider2D[] colliders = Physics2D.OverlapCircleAll(transform.position, explosionRadius, layerMask);

            // spiele ein sound und erzeuge ein Explosions Effect
            if (explosionSound != null)
                AudioSource.PlayClipAtPoint(explosionSound, transform.position, _audioSource.volume);

            Instantiate(_explosionEffect, transform.position, Quaternion.identity);

            PlayerCam.Instance.ShakeCamera(1f, .5f, true);

            // wenn kein anderer Collider im Umkreis vorhanden ist können wir das Objekt wieder zerstören.
            if (colliders.Length == 0)
            {
                Destroy(gameObject);
                return;
            }

            // sammle alle Enemies/Player die im Umkreis sind.
            var enemies = colliders.Select(x => x.GetComponent<Enemy>()).Where(x => x != null).ToList();
            // Anything that also carries an Enemy is left out here, so an enemy with Health is hit
            // only once, through the enemy loop, and also gets the knockback.
            var players = colliders.Select(x => x.GetComponent<Health.Health>()).Where(x => x != null && x.GetComponent<Enemy>() == null).ToList();

            // multiply damage with the player multiplier.
            var damageMultiplier = PlayerStats.Instance.GetStatByName("DamageMultiplier");

            // fügt schaden und eine force auf alle getroffenen Enemies.
            foreach (var enemy in enemies)
            {
                // Damage scales with the player's multiplier, e.g. 30 damage at a multiplier of
                // 1.5 deals 45.
                enemy.TakeDamage(explosionDamage * damageMultiplier, explosionForce);
            }

            // fügt Schaden auf alle getroffenen Players.
            foreach (var player in players)
            {
                player.TakeDamage(explosionDamage * damageMultiplier);
            }

            // zerstöre das Bomben ding
            Destroy(gameObject);
        }
    }
}
