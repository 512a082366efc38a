// Stand-in for the A* Pathfinding Project (Pathfinding): no graph or path search; AIPath heads
// straight for its destination.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1;
        public bool canMove = true;
        public float endReachedDistance = 0.2f;
        public Vector3 destination;

        /// <summary>Points at the destination at maxSpeed, whether or not it may move.</summary>
        public Vector3 desiredVelocity { get; private set; }

        private void Update()
        {
            Vector3 offset = destination - transform.position;
            offset.z = 0;
            desiredVelocity = offset.magnitude > endReachedDistance ? offset.normalized * maxSpeed : Vector3.zero;
            if (canMove)
            {
                transform.position += desiredVelocity * Time.deltaTime;
            }
        }
    }

    public class AIDestinationSetter : MonoBehaviour
    {
        public Transform target;

        private void Update()
        {
            if (target != null)
            {
                GetComponent<AIPath>().destination = target.position;
            }
        }
    }
}
