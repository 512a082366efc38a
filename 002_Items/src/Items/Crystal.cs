using UnityEngine;
using Inventory;
using Enemies;
using Player;

namespace Items
{
    /// <summary>
    /// Fires a fan of meteors whose count and cooldown are read from PlayerStats on each use.
    /// </summary>
    public class Crystal : WeaponItem
    {
        private int _projectileCount=1;
        private float _coolDown = 0.1f;
        /// <summary>
        /// Starts above the default cooldown so the first cast is not delayed.
        /// </summary>
        float _timer = 1f;
        
        private GameObject _crystalPrefab;
        
        void Start()
        {
            SpawnWeapon("Crystal");
        }

        public override void Use()
        {
            var damagemult = PlayerStats.Instance.GetStatByName("DamageMultiplier");
            // The stat is a float, and the cast truncates it, so 2.9 gives two meteors.
            _projectileCount = (int)PlayerStats.Instance.GetStatByName("CrystalBalls");
            _coolDown = PlayerStats.Instance.GetStatByName("CrystalCooldown");
            // Base damage 60 times DamageMultiplier, with an impulse of 20.
            FireMeteor(60 * damagemult, 20);
        }

        private void FireMeteor(float dmg, float force)
        {
            if(_coolDown < _timer)
            {
                GameObject meteor = LoadPrefabs.Instance.GetParticleByKey("Meteor"); //load the meteor prefab
                for (int i = 0; i < _projectileCount; i++)
                {
                    //spawn a metoer for each normal projectile cast in the PlayerStat component
                    GameObject gameObject_ = Instantiate(meteor, base.gameObject.transform.position , Quaternion.identity);
                    PlayerMovement movement_ = player.GetComponent<PlayerMovement>();
                    // Spreads the meteors over 120 degrees, centred on the look direction: for a
                    // count of 3, the angles are -40, 0 and 40, and for 2, -30 and 30.
                    Vector2 direction_ = Rotate(movement_.GetVectorFromLookingDirection(), (i - (_projectileCount - 1) / 2f) * 120 / _projectileCount);
                    gameObject_.GetComponent<Rigidbody2D>().AddForce(direction_ * force, ForceMode2D.Impulse);
                    NormalProjectile projectilecomponent = gameObject_.GetComponent<NormalProjectile>();
                    //set the direction and speed of every meteor
                    projectilecomponent.player = player;
                    projectilecomponent.damage = dmg;
                    projectilecomponent.force = 1;
                    projectilecomponent.direction = movement_.GetVectorFromLookingDirection();
                }
                // The timer resets only when a cast actually happened.
                _timer = 0f;//the meteor has been cast so the cooldown timer resets

            }

        }
        private void Update()
        {
            _timer += Time.deltaTime;//update the cooldown timer
        }
        /// <summary>
        /// Standard 2D rotation, counter-clockwise for positive degrees.
        /// </summary>
        private Vector2 Rotate(Vector2 v, float degrees)//calcute the roation of the projectiles
        {
            float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
            float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

            float tx = v.x;
            float ty = v.y;
            v.x = (cos * tx) - (sin * ty);
            v.y = (sin * tx) + (cos * ty);
            return v;
        }



    }
}
