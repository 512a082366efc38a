/*
 * Prisma weapon: each Use spawns a PrismaShot prefab at the item's position and gives its
 * BezierProjectile the player, damage 5, force 1 and the look direction taken from a
 * PlayerMovement.
 */
using UnityEngine;
using Inventory;

namespace Items
{
    public class Prisma : WeaponItem
    {
        private int projectileCount=1;
        private float coolDown = 0.5f;
        private float timer;
        
        private GameObject _prismaShot;
        private bool test;
        private GameObject prismaShot;
        private Vector3 position;
        
        

        void Start()
        {
            SpawnWeapon("Prisma");
            _prismaShot = LoadPrefabs.Instance.GetGameObjectByKey("PrismaShot");
        }

        public override void Use()
        {
            var damagemult = Player.PlayerStats.Instance.GetStatByName("DamageMultiplier");
            projectileCount =(int) Player.PlayerStats.Instance.GetStatByName("AxeCount");
            coolDown = Player.PlayerStats.Instance.GetStatByName("AxeCooldown");
            // The projectile receives the dmg of 5, and its force is set to 1 inside FirePrisma.
            FirePrisma(5, 5);
            position = this.transform.position;
        }


        protected void FirePrisma(float dmg, float force)
        {

            // The PlayerMovement is read from this item's own GameObject, which must carry one for
            // the look direction below.
            Player.PlayerMovement movement_ = GetComponent<Player.PlayerMovement>();
            prismaShot = Instantiate(_prismaShot, this.transform.position, Quaternion.identity);
            BezierProjectile projectilecomponent = prismaShot.GetComponent<BezierProjectile>();
            //set the direction and speed of the prisma
            projectilecomponent.player = player;
            projectilecomponent.damage = dmg;
            projectilecomponent.force = 1;
            projectilecomponent.direction = movement_.GetVectorFromLookingDirection();
            

        }
        void Update()
        {
        }

        /// <summary>
        /// Rotates counterclockwise by the given degrees: rotating (1, 0) by 90 gives about (0, 1).
        /// </summary>
        public Vector2 Rotate(Vector2 v, float degrees)//calcute the rotation of the projectiles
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
