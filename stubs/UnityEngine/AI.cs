// Stand-in for Unity's engine (UnityEngine.AI): NavMeshAgent without a navigation mesh; it walks straight to its destination and drops it when switched off.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathInvalid = 2 }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;

        Vector3 target;
        Vector3 moved;
        bool path;
        NavMeshPathStatus status = NavMeshPathStatus.PathInvalid;

        public Vector3 destination
        {
            get { return path ? target : transform.position; }
            set { target = value; path = true; status = NavMeshPathStatus.PathComplete; }
        }

        public bool hasPath { get { return path; } }
        public bool pathPending { get { return false; } }
        public bool isPathStale { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return status; } }

        public float remainingDistance { get { return path ? Vector3.Distance(transform.position, target) : 0f; } }

        // Toward the destination at speed while it is farther than stoppingDistance.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!path || remainingDistance <= stoppingDistance) return Vector3.zero;
                return (target - transform.position).normalized * speed;
            }
        }

        // The movement of the last frame; a value set here lasts until the agent next moves.
        public Vector3 velocity { get { return moved; } set { moved = value; } }

        // Switched off, the agent drops its path; it has none until a destination is set.
        internal override void Disabled() { path = false; }

        internal override void EngineFrame()
        {
            if (!enabled || Time.deltaTime <= 0) return;
            Vector3 v = desiredVelocity;
            float step = Mathf.Min(speed * Time.deltaTime, remainingDistance - stoppingDistance);
            if (v == Vector3.zero || step <= 0) { moved = Vector3.zero; return; }
            Vector3 start = transform.position;
            transform.position = start + v.normalized * step;
            moved = (transform.position - start) / Time.deltaTime;
            Vector3 flat = new Vector3(v.x, 0, v.z);
            if (updateRotation && flat.sqrMagnitude > 0) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
