/*
 * Plays a random clip from audioClips whenever the sibling Health raises OnDamage. It uses the
 * serialized AudioSource, or, if none is set, the one on this object.
 */
using System.Collections.Generic;
using Health;
using UnityEngine;

namespace Enemies
{
    [RequireComponent(typeof(AudioSource))]
    public class PlayAudioOnDamage : MonoBehaviour
    {
        [SerializeField] private List<AudioClip> audioClips;
        
        private Health.Health _health;
        
        [Header("Will try to assign it myself")]
        [SerializeField] private AudioSource audioSource;
        
        private void Start()
        {
            _health = GetComponent<Health.Health>();

            if (audioSource == null)
            {
                audioSource = GetComponent<AudioSource>();
            }
            
            // The handler ignores the damage amount and only triggers a clip.
            _health.OnDamage += delegate
            {
                OnDamage();
            };
        }
        
        private void OnDamage()
        {
            // An empty clip list plays nothing, which also keeps Random.Range from returning an
            // out-of-range index.
            if (audioClips.Count <= 0) return;
            
            audioSource.PlayOneShot(audioClips[Random.Range(0, audioClips.Count)]);
        }
    }
}
