// Stand-in for Unity's Rigidbody and Rigidbody2D: looked up by the framework, no physics here.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
    }

    public class Rigidbody2D : Component
    {
    }
}
