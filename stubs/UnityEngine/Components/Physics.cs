// Stand-in for UnityEngine's Rigidbody and Collider (Unity engine is not on this machine).
// Physics is not simulated: the host sends OnTriggerEnter itself.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }

    public class Collider : Component
    {
    }
}
