/*
 * Flashes the sprite's hit shader for 0.15 seconds whenever the sibling Health component reports
 * damage, by setting the shader's integer property to 1 and then back to 0 in a coroutine.
 */
using System.Collections;
using Health;
using UnityEngine;

namespace Enemies
{
    [RequireComponent(typeof(Health.Health))]
    public class BlinkOnDamage : MonoBehaviour
    {
        [Header("Sprite Renderer where Hit Shader is located")]
        [SerializeField]
        private SpriteRenderer spriteRenderer;
        private static readonly int Hit = Shader.PropertyToID("hit");

        private Health.Health _health;

        void Start()
        {
            _health = GetComponent<Health.Health>();
            // Every hit starts its own coroutine, so with overlapping hits each one resets the
            // flag to 0 after its own delay.
            _health.OnDamage += _ => StartCoroutine("DoHitEffect");
        }

        IEnumerator DoHitEffect()
        {
            spriteRenderer.material.SetInt(Hit, 1);
            yield return new WaitForSeconds(0.15f);
            spriteRenderer.material.SetInt(Hit, 0);
        }
    }
}
