// Stand-in for the A* Pathfinding package (not its code): no path search; the agent moves straight
// toward its destination at maxSpeed each frame and stops within endReachedDistance.
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public float maxSpeed = 1f;
        public float endReachedDistance = 0.2f;
        public float distanceToWaypoint;
        public Vector3 destination = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        public Vector3 velocity;
        public Quaternion rotation = Quaternion.identity;

        private void Update()
        {
            Vector3 offset = destination - transform.position;
            offset.z = 0f;
            if (float.IsInfinity(destination.x) || offset.magnitude <= endReachedDistance)
            {
                velocity = Vector3.zero;
                return;
            }
            velocity = offset.normalized * maxSpeed;
            rotation = Quaternion.FromToRotation(Vector3.up, offset);
            transform.position += velocity * Time.deltaTime;
        }
    }
}
