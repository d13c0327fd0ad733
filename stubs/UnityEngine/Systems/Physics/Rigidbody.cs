// Stand-in for UnityEngine.Rigidbody (Unity engine): each fixed step a non-kinematic body moves its Transform by its
// velocity and turns it by its angular velocity; forces change the velocity at the next step. No gravity, no collision
// response.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;

        private Vector3 _pendingVelocityChange;
        private Vector3 _pendingAngularChange;

        public Rigidbody()
        {
        }

        public void AddForce(Vector3 force)
        {
            AddForce(force, ForceMode.Force);
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            _pendingVelocityChange += Change(force, mode);
        }

        public void AddForce(float x, float y, float z)
        {
            AddForce(new Vector3(x, y, z), ForceMode.Force);
        }

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        // Torque is taken about each axis with unit inertia.
        public void AddTorque(Vector3 torque)
        {
            AddTorque(torque, ForceMode.Force);
        }

        public void AddTorque(Vector3 torque, ForceMode mode)
        {
            _pendingAngularChange += Change(torque, mode);
        }

        private Vector3 Change(Vector3 amount, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Force:
                    return amount * (Time.fixedDeltaTime / m);
                case ForceMode.Acceleration:
                    return amount * Time.fixedDeltaTime;
                case ForceMode.Impulse:
                    return amount / m;
                default:
                    return amount;
            }
        }

        // One fixed step (called by Physics.StandInFixedStep for bodies on active objects).
        internal void Step(float dt)
        {
            if (isKinematic)
            {
                _pendingVelocityChange = Vector3.zero;
                _pendingAngularChange = Vector3.zero;
                return;
            }
            velocity += _pendingVelocityChange;
            angularVelocity += _pendingAngularChange;
            _pendingVelocityChange = Vector3.zero;
            _pendingAngularChange = Vector3.zero;
            if (velocity != Vector3.zero)
            {
                transform.position += velocity * dt;
            }
            float speed = angularVelocity.magnitude;
            if (speed > 0f)
            {
                float degrees = speed * dt * (float)(180.0 / System.Math.PI);
                transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity / speed) * transform.rotation;
            }
        }
    }
}
