/*
 * Abstract base for usable items, holding scene references that are assigned from outside and
 * requiring a Use action; SecondaryUse does nothing unless a subclass overrides it.
 */
using UnityEngine;

namespace Inventory
{
    [System.Serializable]
    public abstract class AItem : MonoBehaviour, IItem
    {
        public GameObject player;
        public GameObject mainHand;
        public GameObject slashAnchor;
        public AudioSource audioSource;

        public abstract void Use();

        public virtual void SecondaryUse()
        {
            
        }
    }
}
