using UnityEngine;

namespace Items
{
    /// <summary>
    /// A shot that flies along a curve from where it spawns to a point distance ahead in its
    /// direction, bending to the left of it by bend, in flightTime seconds. It hurts each enemy it
    /// touches as NormalProjectile does and removes itself at the curve's end.
    /// </summary>
    public class BezierProjectile : MonoBehaviour
    {
        public GameObject player;
        public float damage;
        public float force;
        public Vector2 direction;

        [SerializeField] private float distance = 5f;
        [SerializeField] private float bend = 2f;
        [SerializeField] private float flightTime = 1f;

        private Vector3 _start;
        private float _time;

        void Start()
        {
            _start = transform.position;
        }

        void Update()
        {
            _time += Time.deltaTime;
            float t = Mathf.Clamp01(_time / flightTime);
            Vector3 end = _start + (Vector3)(direction * distance);
            Vector3 control = (_start + end) / 2 + (Vector3)(new Vector2(-direction.y, direction.x) * bend);
            // A quadratic Bezier curve: the point between the two legs' points at t.
            transform.position = Vector3.Lerp(Vector3.Lerp(_start, control, t), Vector3.Lerp(control, end, t), t);
            if (t >= 1)
            {
                Destroy(gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            NormalProjectile.HitEnemy(col, damage, direction * force);
        }
    }
}
