/*
 * Club weapon, with the same swing sequence as the axe but without tree damage or weapon-sprite
 * flipping. Damage scaled by the player's DamageMultiplier hits enemies in a 1-unit circle ahead,
 * and the slash effect is placed for the facing. Animation, sound and the attack trigger play, and
 * the effect is hidden when the slash animation ends.
 */
using System;
using Enemies;
using Health;
using Inventory;
using Player;
using UnityEngine;
using Object = System.Object;

namespace Items
{
   
    public class Club : WeaponItem
    {
        private AudioClip _swingSound;
        
        void Start()
        {
            SpawnWeapon("Club");
            _swingSound = LoadPrefabs.Instance.GetAudioByKey("SwordSwing");
        }

        public override async void Use()
        {   
            // Example: a DamageMultiplier of 1.5 gives 30 damage per swing.
            float damage = 20f * PlayerStats.Instance.GetStatByName("DamageMultiplier");
            AttackSurroundings(damage, 6, gameObject.transform.position, 1f);
            SetSlashEffectState(true);
            // Callbacks go in down, up, right, left order; the sideways cases turn the anchor 90
            // degrees about Z.
            ReactToDirection(
                () =>  {
                    slashAnchor.transform.localPosition = new Vector3(0.1f, -0.81f, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 0);
                    splashSprite.flipX = true;
                    splashSprite.flipY = true;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(0.11f, 1.04f, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 0);
                    splashSprite.flipX = false;
                    splashSprite.flipY = false;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(1.03f, 0, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 90);
                    splashSprite.flipY = true;
                    splashSprite.flipX = false;
                }, () =>
                {
                    slashAnchor.transform.localPosition = new Vector3(-1, 0, 0);
                    slashAnchor.transform.localRotation =Quaternion.Euler(0, 0, 90);
                    splashSprite.flipY = false;
                    splashSprite.flipX = false;
                });
            
            
            if (IsAnimationNotFinished(slashAnimator))
            {
                slashAnimator.Play("SwordSlash");
            }
            
            audioSource.PlayOneShot(_swingSound);
            playerAnimator.SetTrigger(Attack);
            // Use is async void, so control returns to the caller here, and the effect is hidden
            // once layer 0 of slashAnimator reaches normalizedTime 1.
            await AwaitAnimationUntilFinished(slashAnimator);
            SetSlashEffectState(false);
        }
    }
}
