using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Prefabs, sounds and particle prefabs set in the scene, each found by its key. An unknown key
/// gives null.
/// </summary>
public class LoadPrefabs : Overridable.SingletonBehaviour<LoadPrefabs>
{
    [Serializable]
    public class Entry<T> where T : Object
    {
        public string key;
        public T value;
    }

    [SerializeField] private List<Entry<GameObject>> prefabs;
    [SerializeField] private List<Entry<AudioClip>> audioClips;
    [SerializeField] private List<Entry<GameObject>> particles;

    public GameObject GetGameObjectByKey(string key)
    {
        return Find(prefabs, key);
    }

    public AudioClip GetAudioByKey(string key)
    {
        return Find(audioClips, key);
    }

    public GameObject GetParticleByKey(string key)
    {
        return Find(particles, key);
    }

    private static T Find<T>(List<Entry<T>> entries, string key) where T : Object
    {
        Entry<T> entry = entries.Find(e => e.key == key);
        return entry != null ? entry.value : null;
    }
}
