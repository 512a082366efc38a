/*
 * Plays a dissolve fade on this object's sprite once its Health reaches zero, instead of letting
 * Health remove the object. On each frame after death it freezes pathing, physics and animation
 * and lowers the material's Fade value. Once Fade falls to destroyFalloff or below, it destroys or
 * deactivates the object, depending on hideOnDeath. SetDone lets a pooled owner rearm it on
 * respawn, and OnEnable restores the full Fade.
 */
using Health;
using Pathfinding;
using UnityEngine;

namespace Enemies
{
    public class DissolveOnDeath : MonoBehaviour
    {
        private static readonly int DissolveFade = Shader.PropertyToID("Fade");
        
        [SerializeField] private float dissolveSpeed = 5f;
        [SerializeField] private float destroyFalloff = 1f;
        [SerializeField] private bool hideOnDeath = true;
        
        private Health.Health _health;
        [SerializeField] private SpriteRenderer spriteRenderer;
        private AIPath _aiPath;
        private Rigidbody2D _rigidbody2D;
        private Animator _animator;
        private bool isDone;

        private void Awake()
        {
            _health = GetComponent<Health.Health>();
            _aiPath = GetComponent<AIPath>();
            _rigidbody2D = GetComponent<Rigidbody2D>();
            _animator = spriteRenderer.GetComponent<Animator>();

            // Health must not remove the object itself, so that the fade has time to play out
            // first.
            _health.destroyOnDeath = false;
        }

        private void Update()
        {
            // isDone stops further fading once the object has been hidden or destroyed, until
            // SetDone(false) rearms it.
            if (_health.currentHealth > 0f || isDone) return;
            
            DissolveEnemy();
        }

        public void SetDone(bool value)
        {
            isDone = value;
        }

        private void OnEnable()
        {
            spriteRenderer.material.SetFloat(DissolveFade, 100f);
        }

        private void DissolveEnemy()
        {
            if (_aiPath != null)
            {
                _aiPath.canMove = false;
            }
            if (_rigidbody2D != null)
            {
                _rigidbody2D.simulated = false;
            }
            if (_animator != null)
            {
                _animator.enabled = false;
            }
            
            float fade = spriteRenderer.material.GetFloat(DissolveFade);
            if (fade <= destroyFalloff)
            {
                if (!hideOnDeath)
                {
                    isDone = true;
                    Destroy(gameObject);
                }
                else if (hideOnDeath)
                {
                    isDone = true;
                    gameObject.SetActive(false);
                }
            }
                
            // Lerp moves the value toward 0 by deltaTime*dissolveSpeed of the remaining gap each
            // frame, so the decay is geometric. With Fade 100, speed 5 and 0.02 s frames, Fade
            // drops to 90 and then to 81.
            float value = Mathf.Lerp(fade, 0f, Time.deltaTime * dissolveSpeed);
            spriteRenderer.material.SetFloat(DissolveFade, value);
        }
    }
}
