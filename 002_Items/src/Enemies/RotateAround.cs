/*
 * Keeps this object orbiting target at offset around axis. The angle changes by -10*speed degrees
 * per second of game time and is recomputed from Time.time each frame.
 */
using UnityEngine;

namespace Enemies
{
    public class RotateAround : MonoBehaviour
    {
        public GameObject target;
        [SerializeField] private Vector3 offset;
        [SerializeField] private float speed;
        [SerializeField] private Vector3 axis;

        private void Update()
        {
            Vector3 rotatedOffset = Quaternion.AngleAxis(Time.time * speed * -10, axis) * offset;
            transform.position = target.transform.position + rotatedOffset;
        }
    }
}
