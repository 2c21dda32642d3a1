// Stand-in for Unity's UnityEngine.Networking namespace: src imports it but calls nothing in it, and
// a namespace needs a type to be seen from another assembly.
namespace UnityEngine.Networking
{
    internal static class NetworkingNamespace
    {
    }
}
