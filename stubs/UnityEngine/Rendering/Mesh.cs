// Stand-in for Unity's Mesh, MeshFilter and BoneWeight: mesh data is held (normals can be worked out
// from the triangles); nothing is drawn.
namespace UnityEngine
{
    public struct BoneWeight
    {
        public int boneIndex0;
        public float weight0;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];

        public int[] triangles { get; set; } = new int[0];

        public Vector3[] normals { get; set; } = new Vector3[0];

        public Vector2[] uv { get; set; } = new Vector2[0];

        public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];

        public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];

        // No bounds are kept: nothing culls here.
        public void RecalculateBounds()
        {
        }

        // Each vertex gets the normalised sum of the unit normals of the triangles that use it.
        public void RecalculateNormals()
        {
            var result = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]).normalized;
                result[a] += face;
                result[b] += face;
                result[c] += face;
            }
            for (int i = 0; i < result.Length; i++)
                result[i] = result[i].normalized;
            normals = result;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
