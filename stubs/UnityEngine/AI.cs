// Stand-in for the Unity engine (not Unity's code): navigation on a flat mesh, where an agent keeps its
// height and a path is blocked only by an enabled obstacle on the straight way.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshPath
    {
    }

    public class NavMeshObstacle : Behaviour
    {
        public float radius = 0.5f;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public Vector3 velocity { get; private set; }
        Vector3 _destination;
        bool _hasDestination, _stopped;

        public Vector3 destination
        {
            get { return _destination; }
            set { _destination = value; _hasDestination = true; }
        }

        public float remainingDistance
        {
            get { return _hasDestination ? Flat(_destination).magnitude : Mathf.Infinity; }
        }

        Vector3 Flat(Vector3 target)
        {
            var way = target - transform.position;
            way.y = 0;
            return way;
        }

        public void Stop()
        {
            _stopped = true;
        }

        public void Resume()
        {
            _stopped = false;
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            var way = Flat(targetPosition);
            foreach (var obstacle in Engine.Active<NavMeshObstacle>().Where(o => o.enabled))
            {
                var toObstacle = Flat(obstacle.transform.position);
                float along = Mathf.Clamp01(Vector3.Dot(toObstacle, way) / System.Math.Max(Vector3.Dot(way, way), 1e-6f));
                if ((toObstacle - way * along).magnitude < obstacle.radius)
                {
                    return false;
                }
            }
            return true;
        }

        internal void Move(float deltaTime)
        {
            var way = Flat(_destination);
            float distance = way.magnitude;
            velocity = Vector3.zero;
            if (_stopped || !_hasDestination || distance <= stoppingDistance || distance < 1e-4f)
            {
                return;
            }
            // The agent walks the straight line at full speed and faces its way at once; Unity's
            // agent follows a path over the mesh, accelerates and turns at a limited rate.
            var step = way * (System.Math.Min(speed * deltaTime, distance) / distance);
            transform.position = transform.position + step;
            transform.rotation = Quaternion.LookRotation(way);
            velocity = step * (1 / deltaTime);
        }
    }
}
