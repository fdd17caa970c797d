// Stand-in for the Unity engine (UnityEngine.AI): the whole ground counts as navmesh; agents point at their destination.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Every point lies on the navmesh, so the nearest navmesh point is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    /// <summary>Its desired velocity points from it to its destination at its speed; it does not move itself.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        private Vector3 destination;
        private bool hasDestination;

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }

        public Vector3 desiredVelocity
        {
            get { return hasDestination ? (destination - transform.position).normalized * speed : Vector3.zero; }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            return true;
        }
    }
}
