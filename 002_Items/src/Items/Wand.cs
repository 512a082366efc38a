using UnityEngine;
using Inventory;
using Player;

namespace Items
{
    /// <summary>
    /// Throws axes in an arc, reading the AxeCount and AxeCooldown stats.
    /// </summary>
    public class Wand : WeaponItem
    {
        private int projectileCount=1;
        private float coolDown = 0.5f;
        float timer = 0.5f;
        
        void Start()
        {
            SpawnWeapon("Wand");
        }

        public override void Use()
        {
            var damagemult = PlayerStats.Instance.GetStatByName("DamageMultiplier");
            // The cast to int truncates the stat value.
            projectileCount =(int) PlayerStats.Instance.GetStatByName("AxeCount");
            coolDown = PlayerStats.Instance.GetStatByName("AxeCooldown");
            // Base damage 10 times DamageMultiplier, with a base impulse of 6.
            FireAxe(10 * damagemult, 6);
        }

        protected void FireAxe(float dmg, float force)
        {
            if(coolDown < timer)
            {
                GameObject axeThrow = LoadPrefabs.Instance.GetGameObjectByKey("AxeThrow"); //load the axe prefab
                for (int i = 0; i < projectileCount; i++)
                {
                    //spawn an axe for each normal projectile cast in the PlayerStat component
                    GameObject gameObject_ = Instantiate(axeThrow, base.gameObject.transform.position , Quaternion.identity);
                    PlayerMovement movement_ = player.GetComponent<PlayerMovement>();
                    // Running raises the throw impulse by 40%.
                    var speedBuff = movement_.IsRunning() ? 1.4f : 1; //if player is running, then apply a 40% speed bonus to usage
                    // The aim is halfway between up and the look direction, so facing right gives
                    // (0.5, 0.5). Spread is 30 degrees: for a count of 3, the angles are -10, 0
                    // and 10.
                    Vector2 direction_ = Rotate((Vector2.up + movement_.GetVectorFromLookingDirection())/2, (i - (projectileCount - 1) / 2f) * 30 / projectileCount);
                    // A random factor of 1 to 1.4 on top of the run bonus varies each throw's
                    // distance.
                    gameObject_.GetComponent<Rigidbody2D>().AddForce(direction_ * (force * speedBuff * Random.Range(1f, 1.4f)), ForceMode2D.Impulse);
                    // A fixed spin impulse makes the axe rotate in flight.
                    gameObject_.GetComponent<Rigidbody2D>().AddTorque(10, ForceMode2D.Impulse);
                    NormalProjectile projectilecomponent = gameObject_.GetComponent<NormalProjectile>();
                    //set the direction and speed of every axe
                    projectilecomponent.player = player;
                    projectilecomponent.damage = dmg;
                    projectilecomponent.force = 1;
                    projectilecomponent.direction = movement_.GetVectorFromLookingDirection();
                    
                }
                // Cooldown is measured from the last successful throw.
                timer = 0f;//the axe has been cast so the cooldown timer resets

            }

        }
        void Update()
        {
            timer += Time.deltaTime;//update the cooldown timer
        }
        public Vector2 Rotate(Vector2 v, float degrees)//calcute the roation of the projectiles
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
