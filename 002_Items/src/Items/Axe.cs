/*
 * Axe weapon. Each Use damages and knocks back enemies, and separately damages trees, in a
 * 1.1-unit circle ahead of the player. It then places and flips the slash effect and the axe
 * sprite for the facing, plays the slash animation, swing sound and player attack trigger, and
 * hides the slash effect once the slash animation ends.
 */
using System;
using Enemies;
using Health;
using Inventory;
using UnityEngine;
using Object = System.Object;

namespace Items
{
   
    public class Axe : WeaponItem
    {
        private AudioClip _swingSound;
        private SpriteRenderer _axeSprite;
       

        void Start()
        {
            SpawnWeapon("Axe");
            _axeSprite = itemHolder.GetComponent<SpriteRenderer>();
            _swingSound = LoadPrefabs.Instance.GetAudioByKey("SwordSwing");
        }

        public override async void Use()
        {
            // Enemies take 15 damage with force 6 and trees take 35, and both circles are centred
            // one look-direction unit ahead of the item.
            AttackSurroundings(15, 6, gameObject.transform.position, 1.1f);
            FallTrees(35, 1, gameObject.transform.position, 1.1f);
            SetSlashEffectState(true);
            // Callbacks go in down, up, right, left order; the right and left cases turn the
            // anchor 90 degrees about Z and put it about one unit to that side, and only the right
            // case flips the axe sprite.
            ReactToDirection(
                () =>  {
                    slashAnchor.transform.localPosition = new Vector3(0.1f, -0.81f, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 0);
                    splashSprite.flipX = true;
                    splashSprite.flipY = true;
                    _axeSprite.flipX = false;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(0.11f, 1.04f, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 0);
                    splashSprite.flipX = false;
                    splashSprite.flipY = false;
                    _axeSprite.flipX = false;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(1.03f, 0, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 90);
                    splashSprite.flipY = true;
                    splashSprite.flipX = false;
                    _axeSprite.flipX = true;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(-1, 0, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 90);
                    splashSprite.flipY = false;
                    splashSprite.flipX = false;
                    _axeSprite.flipX = false;
                });
            
            
            // Play restarts SwordSlash only when IsAnimationNotFinished reports that the current
            // state has not completed a pass.
            if (IsAnimationNotFinished(slashAnimator))
            {
                slashAnimator.Play("SwordSlash");
            }
            
            audioSource.PlayOneShot(_swingSound);
            playerAnimator.SetTrigger(Attack);
            // Use is async void, so its caller gets control back at this await, and the effect is
            // hidden on a later frame.
            await AwaitAnimationUntilFinished(slashAnimator);
            SetSlashEffectState(false);
        }

        /// <summary>
        /// Works like AttackSurroundings but on the Trees layer: each non-trigger collider that has
        /// Health gets leaf, random and wood particle effects and then takes dmg.
        /// </summary>
        private void FallTrees(float dmg, float force, Vector2 origin, float radius = 4.0f)
        {
            Vector2 dir = movement.GetVectorFromLookingDirection();
            var hitColliders = Physics2D.OverlapCircleAll(origin + dir, radius, LayerMask.GetMask("Trees"));
            foreach (Collider2D enemyCollider in hitColliders)
            {
                if (enemyCollider.isTrigger == true) {
                    continue;
                }
                var health = enemyCollider.GetComponent<Health.Health>();
                if (health == null)
                {
                    continue;
                }
                // The particles are parented to the tree, so they are destroyed along with it if
                // its Health destroys the object.
                Instantiate(LoadPrefabs.Instance.GetParticleByKey("Leaf"), enemyCollider.transform);
                Instantiate(LoadPrefabs.Instance.GetParticleByKey("Random"), enemyCollider.transform);
                Instantiate(LoadPrefabs.Instance.GetParticleByKey("Wood"), enemyCollider.transform);
                health.TakeDamage(dmg);
            }
        }
    }
}
