/*
 * Keeps a single EnemyManager instance that persists across scene loads. Any later duplicate
 * removes its own component.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Enemies
{
    public class EnemyManager : MonoBehaviour
    {
        public static EnemyManager Instance;
        
        private List<GameObject> enemies = new List<GameObject>();

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Only this component is destroyed; its GameObject stays in the scene.
                Destroy(this);
            }
        }

        public void GetObject()
        {
            
        }
    }
}
