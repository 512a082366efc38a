/*
 * Shared base for weapon items. A subclass calls SpawnWeapon in Start, which places its prefab
 * under the main hand and caches the slash effect plus the player's movement and animator. Use
 * then combines AttackSurroundings, ReactToDirection, SetSlashEffectState and
 * AwaitAnimationUntilFinished, and every one of these reads those cached references. When the item
 * is destroyed, the spawned weapon object is destroyed too.
 */
using System;
using System.Threading.Tasks;
using Enemies;
using UnityEngine;

namespace Inventory
{
    public abstract class WeaponItem : AItem
    {
        protected static readonly int Attack = Animator.StringToHash("attack");

        public GameObject slashEffect;
        public GameObject itemHolder;
        public Animator playerAnimator;
        public Animator slashAnimator;
        public SpriteRenderer splashSprite;
        public Player.PlayerMovement movement;

        public abstract override void Use();
        
        /// <summary>
        /// Looks the prefab up by key in LoadPrefabs; if no prefab is found it returns before
        /// anything is cached, so itemHolder, movement and the animators stay unset.
        /// </summary>
        protected void SpawnWeapon(string prefabName)
        {
            GameObject prefab = LoadPrefabs.Instance.GetGameObjectByKey(prefabName);
            if (prefab == null)
            {
                return;
            }

            itemHolder = Instantiate(prefab, mainHand.transform);

            // some weapons don't even have slash effects
            if (slashAnchor.transform.childCount > 0)
            {
                // Only the first child of slashAnchor is used; with no children, slashEffect,
                // splashSprite and slashAnimator keep their serialized values.
                slashEffect = slashAnchor.transform.GetChild(0).gameObject;
                splashSprite = slashEffect.GetComponent<SpriteRenderer>();
                slashAnimator = slashEffect.GetComponent<Animator>();
            }
            
            movement = player.GetComponent<Player.PlayerMovement>();
            playerAnimator = player.GetComponent<Animator>();
        }

        public virtual void OnDestroy()
        {
            Destroy(itemHolder);
        }

        protected void SetSlashEffectState(bool active)
        {
            slashEffect.SetActive(active);
        }

        /// <summary>
        /// Yields repeatedly until layer 0 of the animator reaches normalizedTime 1; a null
        /// animator returns at once.
        /// </summary>
        protected async Task AwaitAnimationUntilFinished(Animator animator)
        {
            if (animator == null)
            {
                return;
            }
            
            while (IsAnimationNotFinished(animator))
            {
                await Task.Yield();
            }
        }

        /// <summary>
        /// Hits every non-trigger collider on the Enemies layer within radius of a point one
        /// look-direction unit beyond origin. Enemy components take damage with a knockback of dir
        /// times force. Objects that have only Health take plain damage, so no object is hit twice.
        /// </summary>
        protected void AttackSurroundings(float dmg, float force, Vector2 origin, float radius = 4.0f)
        {
            // Stored only for the sphere drawn in OnDrawGizmos.
            _currentAttackRange = radius;
            Vector2 dir = movement.GetVectorFromLookingDirection();
            var hitColliders = Physics2D.OverlapCircleAll(origin + dir, radius, LayerMask.GetMask("Enemies"));
            foreach (Collider2D enemyCollider in hitColliders)
            {
                if (enemyCollider.isTrigger == true) {
                    continue;
                }

                var enemyScript = enemyCollider.GetComponent<Enemy>();
                var health = enemyCollider.GetComponent<Health.Health>();
                if (enemyScript != null) {
                    enemyScript.TakeDamage(dmg, dir * force);
                }
                if (health != null && enemyScript == null)
                {
                    health.TakeDamage(dmg);
                }
            }
        }

        /// <summary>
        /// Runs exactly one callback for the current facing, and none for any other Direction
        /// value.
        /// </summary>
        protected void ReactToDirection(Action down, Action up, Action right, Action left)
        {
            Player.Direction direction = movement.GetPlayerDirection();
            if (direction == Player.Direction.Down)
            {
                down();
            }
            else if (direction == Player.Direction.Up)
            {
                up();
            }
            else if (direction == Player.Direction.Right)
            {
                right();
            }
            else if (direction == Player.Direction.Left)
            {
                left();
            }
        }

        private float _currentAttackRange = 4;
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(transform.position, _currentAttackRange);
        }

        protected bool IsAnimationNotFinished(Animator animator)
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

            // normalizedTime counts loops, so a looping state reads 1.5 halfway through its second
            // pass; a value below 1 means the first pass is still playing.
            return stateInfo.normalizedTime < 1;
        }
    }
}
