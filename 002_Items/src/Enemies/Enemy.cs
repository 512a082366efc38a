/*
 * Drives a pooled chasing enemy. When hit, it takes knockback, plays a sound and pauses briefly.
 * It faces its sprite along its path velocity, plays footsteps, and damages the player on a
 * cooldown while the player is inside its trigger. The player's Health is captured on trigger
 * enter and cleared on exit. Attacks only happen while the AIPath can move, so a freshly hit enemy
 * cannot attack during stopTime. ResetOnSpawn restores health, physics, movement, the chase target
 * and the DissolveOnDeath state when the pool reuses the object.
 */
using System.Collections;
using System.Collections.Generic;
using Health;
using ObjectPool;
using Pathfinding;
using Player;
using UnityEngine;

namespace Enemies
{
    [RequireComponent(typeof(Health.Health))]
    [RequireComponent(typeof(CapsuleCollider2D))]
    [RequireComponent(typeof(Rigidbody2D))]
    [RequireComponent(typeof(AIPath))]
    [RequireComponent(typeof(AIDestinationSetter))]
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(DissolveOnDeath))]
    public class Enemy : PoolableMonoBehaviour
    {
        [SerializeField] private float damage = 10f;
        [SerializeField] private float attackDelay = 10f;
        [SerializeField] private List<AudioClip> hitSounds;
        [SerializeField] private AudioClip[] footstepSounds;
        [SerializeField] private float stopTime = 0.75f;
        [SerializeField] private float footStepDelay = 0.2f;
        [SerializeField] private bool playFootsteps;
        
        private GameObject _gfx;
        private SpriteRenderer _spriteRenderer;
        private AIPath _aiPath;
        private Health.Health _playerHealth;
        private float _nextAttackTime;
        private Health.Health _health;
        private Rigidbody2D _rigidbody;
        private AudioSource _audioSource;
        private float _nextWalkSoundTime;
        private DissolveOnDeath _dissolveOnDeath;
        private AIDestinationSetter _destinationSetter;
        
        private void Awake()
        {
            _health = GetComponent<Health.Health>();
            _rigidbody = GetComponent<Rigidbody2D>();
            _aiPath = GetComponent<AIPath>();
            _audioSource = GetComponent<AudioSource>();
            _dissolveOnDeath = GetComponent<DissolveOnDeath>();
            // Death is handled by DissolveOnDeath and the pool rather than by Health removing the
            // object.
            _health.destroyOnDeath = false;
            _destinationSetter = GetComponent<AIDestinationSetter>();
        }

        private void Start()
        {
            // The graphics are taken from the first child, so that child must carry a
            // SpriteRenderer for flipping to work.
            _gfx = gameObject.transform.GetChild(0).gameObject;
            _spriteRenderer = _gfx.GetComponent<SpriteRenderer>();
        }

        public void TakeDamage(float dmg, Vector2 force)
        {
            _health.TakeDamage(dmg);
            _rigidbody.AddForce(force, ForceMode2D.Impulse);
            _aiPath.canMove = false;
            // hitSounds must not be empty. The int overload of Random.Range excludes its upper
            // bound, so every index it returns is valid.
            _audioSource.PlayOneShot(hitSounds[Random.Range(0, hitSounds.Count)]);
            // Movement resumes through StartMoving once stopTime seconds have passed.
            StartCoroutine(nameof(StartMoving));
        }

        private IEnumerator StartMoving()
        {
            yield return new WaitForSeconds(stopTime);
            _aiPath.canMove = true;
        }

        private void Update()
        {
            DoWalkSound();
            
            // The ±0.01 dead zone keeps the current facing while horizontal velocity is close to
            // zero.
            if (_aiPath.desiredVelocity.x >= 0.01)
            {
                _spriteRenderer.flipX = false;
            }
            else if (_aiPath.desiredVelocity.x <= -0.01)
            {
                _spriteRenderer.flipX = true;
            }

            // An attack needs a player in range, movement not paused, and attackDelay elapsed.
            // With attackDelay 10, a hit at t=3 allows the next one at t=13.
            if (_playerHealth == null || !_aiPath.canMove || (_playerHealth != null && Time.time < _nextAttackTime)) return;
                
            _nextAttackTime = Time.time + attackDelay;
            _playerHealth.TakeDamage(damage);
        }

        private void DoWalkSound()
        {
            // A footstep needs enabled movement, a nonzero desired velocity, an elapsed
            // footStepDelay and playFootsteps set.
            if (!_aiPath.canMove || _aiPath.desiredVelocity == Vector3.zero || !(Time.time > _nextWalkSoundTime) || !playFootsteps)
                return;
                
            _nextWalkSoundTime = Time.time + footStepDelay;
            _audioSource.PlayOneShot(footstepSounds[Random.Range(0, footstepSounds.Length)]);
        }
        
        private void OnTriggerEnter2D(Collider2D col)
        {
            if (!col.CompareTag("Player")) return;
            
            _playerHealth = col.GetComponent<Health.Health>();
        }
        
        private void OnTriggerExit2D(Collider2D col)
        {
            if (!col.CompareTag("Player")) return;
            
            _playerHealth = null;
        }

        public override void ResetOnSpawn()
        {
            _destinationSetter.target = PlayerStats.Instance.transform;
            _dissolveOnDeath.SetDone(false);
            _health.currentHealth = _health.maxHealth;
            _rigidbody.simulated = true;
            _aiPath.canMove = true;

            // _spriteRenderer is only assigned in Start, so it is still null if the object has
            // never been active. Re-enabling the animator undoes DissolveOnDeath turning it off.
            if (_spriteRenderer == null) return;
            _spriteRenderer.GetComponent<Animator>().enabled = true;
        }
    }
}
