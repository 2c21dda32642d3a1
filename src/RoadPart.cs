/*
 * Builds a skinned road strip at runtime: Awake calls UpdateMesh, which creates a chain of bone
 * transforms spaced depth apart along each parent's forward axis. It then lays a closed ten-vertex
 * cross-section around each bone and stitches consecutive sections into a tube. Every vertex is
 * fully weighted to its own section's bone, so rotating bones with UpdateBoneRotations bends the
 * strip from that point on. The finished mesh goes to both meshFilter and the SkinnedMeshRenderer
 * on this object, with innerParts as the bone array and head as the root bone. RoadVertex carries
 * per-vertex data and converts to its list index when the triangles are built.
 */
using System.Collections.Generic;
using UnityEngine;
using GarnoNo;
using System.Linq;

#pragma warning disable 0649
public class RoadPart : PoolableObject
{
    /// <summary>
    /// Full road width; the section spans half of it to each side of the bone, and the rounded
    /// corner radius is derived from it.
    /// </summary>
    [SerializeField]
    private float width;
    [SerializeField]
    private float depth;
    /// <summary>
    /// How far below the bone the bottom vertices of each section sit; the top surface is level
    /// with the bone.
    /// </summary>
    [SerializeField]
    private float height;
    /// <summary>
    /// V-coordinate step per section from the fourth section on; see the UV rule in UpdateMesh.
    /// </summary>
    [SerializeField]
    private float uvDensity = 1f;
    /// <summary>
    /// Blends from 0 (square top edges) to 1 (corner radius of half the width); Mathf.Lerp clamps
    /// it to that range.
    /// </summary>
    [SerializeField]
    private float sideCircularity = 0.5f;
    [SerializeField]
    private bool isEndOfTheRoad;
    /// <summary>
    /// Number of bones and sections; with fewer than 2 no triangles are made, because quads only
    /// join consecutive sections.
    /// </summary>
    [SerializeField]
    private int segments = 2;
    /// <summary>
    /// Bones in chain order, head first; a bone's position in this list is the BoneIndex its
    /// vertices use and its slot in the renderer's bones array.
    /// </summary>
    public List<Transform> innerParts;
    /// <summary>
    /// Root bone, parented to this transform.
    /// </summary>
    private Transform head;
    /// <summary>
    /// Last bone created so far; each new bone is parented to it during the build.
    /// </summary>
    private Transform tail;
    /// <summary>
    /// Euler angles that UpdateBoneRotations applies as the local rotation of every bone except the
    /// head.
    /// </summary>
    public Vector3 AllBoneRotation;
    public RoadPart NextRoad;

    private Mesh mesh;
    private SkinnedMeshRenderer skinnedMeshRenderer;

    private bool isMeshInitialized = false;

    #region set end of the raod
    public void SetEndOfTheRoad(bool val)
    {
        isEndOfTheRoad = val;
    }

    public bool GetEndOfTheRoad(bool val)
    {
        return isEndOfTheRoad;
    }
    #endregion

    /// <summary>
    /// For each bone, draws three lines of length depth along its forward axis: the centre line and
    /// both outer edges.
    /// </summary>
    private void OnDrawGizmos()
    {
        if (innerParts == null)
            return;
        foreach (var part in innerParts)
        {
            Gizmos.DrawLine(part.position, part.position + part.forward * depth);
            Gizmos.DrawLine(part.position + part.right * width * 0.5f, part.position + part.right * width * 0.5f + part.forward * depth);
            Gizmos.DrawLine(part.position + part.right * width * -0.5f, part.position + part.right * width * -0.5f + part.forward * depth);
        }
    }

    Renderer roadRenderer;
    /// <summary>
    /// UpdateMesh runs first and needs a SkinnedMeshRenderer on this object, since it fetches one
    /// with GetComponent.
    /// </summary>
    private void Awake()
    {
        UpdateMesh();
        roadRenderer = GetComponent<Renderer>();
    }

    private void UpdateMesh()
    {
        isMeshInitialized = true;

        // The head is parented to this transform and every later bone to the one before it, so
        // destroying the old head drops the bones of an earlier build before new ones are made.
        if (head != null)
            Destroy(head.gameObject);
        innerParts = new List<Transform>();
        for (int i = 0; i < segments; i++)
        {
            // Each bone is a new empty GameObject; the first sits at this transform's origin and
            // each later one sits depth ahead of its parent, so each position is relative to the
            // bone before it.
            Transform bone = new GameObject().transform;
            if (i == 0)
            {
                bone.SetParent(transform);
                bone.localPosition = Vector3.zero;
                head = bone;
                tail = bone;
            }
            else
            {
                bone.SetParent(tail);
                bone.localPosition = Vector3.forward * depth;
                tail = bone;
            }
            innerParts.Add(bone);
        }

        mesh = new Mesh();
        List<RoadVertex> vertices = new List<RoadVertex>();
        for (int i = 0; i < segments; i++)
        {
            Transform part = innerParts[i];

            float uvY;
            // The first three sections share v = 0 and from section 3 on v = (i - 2) * uvDensity;
            // with uvDensity 1, sections 0 to 4 get v = 0, 0, 0, 1, 2.
            if (i < 3)
            {
                uvY = 0;
            }
            else
            {
                uvY = (i - 2) * uvDensity;
            }
            // Right-side vertices use u = 1 and left-side vertices use u = 0, so the texture spans
            // the width once.
            Vector2 UV0 = new Vector2(1, uvY);
            Vector2 UV1 = new Vector2(0, uvY);

            RoadVertex _1 = new RoadVertex();
            RoadVertex _2 = new RoadVertex();
            RoadVertex _3 = new RoadVertex();
            RoadVertex _4 = new RoadVertex();
            RoadVertex _5 = new RoadVertex();
            RoadVertex _6 = new RoadVertex();
            RoadVertex _7 = new RoadVertex();
            RoadVertex _8 = new RoadVertex();
            RoadVertex _9 = new RoadVertex();
            RoadVertex _0 = new RoadVertex();

            // Corner radius: with sideCircularity 0.5 and width 4, Lerp gives 0.25 and roundness
            // is 1; at sideCircularity 1 it reaches width / 2, where the two top vertices meet at
            // the centre.
            float roundness = Mathf.Lerp(0, 0.5f, sideCircularity) * width;
            // Centres of the two rounded corners: each is inset by roundness from its edge and
            // lowered by roundness below the top.
            Vector3 leftLimit = part.position + part.right * width * -0.5f + part.right * roundness + part.up * -roundness;
            Vector3 rightLimit = part.position + part.right * width * 0.5f + part.right * -roundness + part.up * -roundness;

            // The ten vertices run around the section: bottom-left, the left edge at corner
            // height, the left arc at 30 and 60 degrees, the two top points where the arcs end,
            // then the mirror of the left side down to bottom-right.
            _1.Vertex = part.position + part.right * width * -0.5f + part.up * -height;
            // Index is i * 10 + k, which is exactly the vertex's position in the vertices list;
            // the triangle code relies on this through the implicit int conversion.
            _1.Index = i * 10 + 0;
            _1.BoneIndex = i;
            _1.BoneWeight = 1;
            _1.Normal = Vector3.up;
            _1.UV = UV1;

            _2.Vertex = part.position + part.right * width * -0.5f + part.up * -roundness;
            _2.Index = i * 10 + 1;
            _2.BoneIndex = i;
            _2.BoneWeight = 1;
            _2.Normal = Vector3.up;
            _2.UV = UV1;

            // Arc point at 30 degrees above horizontal around the corner centre; _2 (0 degrees)
            // and _5 (90 degrees) are the ends of the same arc.
            _3.Vertex = leftLimit + part.right * -roundness * Mathf.Cos(Mathf.PI / 6) + part.up * roundness * Mathf.Sin(Mathf.PI / 6);
            _3.Index = i * 10 + 2;
            _3.BoneIndex = i;
            _3.BoneWeight = 1;
            _3.Normal = Vector3.up;
            _3.UV = UV1;

            _4.Vertex = leftLimit + part.right * -roundness * Mathf.Cos(Mathf.PI / 3) + part.up * roundness * Mathf.Sin(Mathf.PI / 3);
            _4.Index = i * 10 + 3;
            _4.BoneIndex = i;
            _4.BoneWeight = 1;
            _4.Normal = Vector3.up;
            _4.UV = UV1;

            _5.Vertex = part.position + part.right * width * -0.5f + part.right * roundness;
            _5.Index = i * 10 + 4;
            _5.BoneIndex = i;
            _5.BoneWeight = 1;
            _5.Normal = Vector3.up;
            _5.UV = UV1;

            _6.Vertex = part.position + part.right * width * 0.5f + part.right * -roundness;
            _6.Index = i * 10 + 5;
            _6.BoneIndex = i;
            _6.BoneWeight = 1;
            _6.Normal = Vector3.up;
            _6.UV = UV0;

            _7.Vertex = rightLimit + part.right * roundness * Mathf.Cos(Mathf.PI / 3) + part.up * roundness * Mathf.Sin(Mathf.PI / 3);
            _7.Index = i * 10 + 6;
            _7.BoneIndex = i;
            _7.BoneWeight = 1;
            _7.Normal = Vector3.up;
            _7.UV = UV0;

            _8.Vertex = rightLimit + part.right * roundness * Mathf.Cos(Mathf.PI / 6) + part.up * roundness * Mathf.Sin(Mathf.PI / 6);
            _8.Index = i * 10 + 7;
            _8.BoneIndex = i;
            _8.BoneWeight = 1;
            _8.Normal = Vector3.up;
            _8.UV = UV0;

            _9.Vertex = part.position + part.right * width * 0.5f + part.up * -roundness;
            _9.Index = i * 10 + 8;
            _9.BoneIndex = i;
            _9.BoneWeight = 1;
            _9.Normal = Vector3.up;
            _9.UV = UV0;

            _0.Vertex = part.position + part.right * width * 0.5f + part.up * -height;
            _0.Index = i * 10 + 9;
            _0.BoneIndex = i;
            _0.BoneWeight = 1;
            _0.Normal = Vector3.up;
            _0.UV = UV0;

            vertices.AddRange(new RoadVertex[]{
                _1, _2, _3, _4,
                _5, _6, _7, _8,
                _9, _0
            });
        }

        List<int> triangleList = new List<int>();
        // Each pair of sections x and x + 1 is joined by ten quads of two triangles going round
        // the loop, and the first quad (vertex 9 to 0) closes the bottom; segments 2 gives 60
        // indices.
        for (int x = 0; x < segments - 1; x++)
        {
            RoadVertex x0 = vertices[x * 10];
            RoadVertex x1 = vertices[x * 10 + 1];
            RoadVertex x2 = vertices[x * 10 + 2];
            RoadVertex x3 = vertices[x * 10 + 3];
            RoadVertex x4 = vertices[x * 10 + 4];
            RoadVertex x5 = vertices[x * 10 + 5];
            RoadVertex x6 = vertices[x * 10 + 6];
            RoadVertex x7 = vertices[x * 10 + 7];
            RoadVertex x8 = vertices[x * 10 + 8];
            RoadVertex x9 = vertices[x * 10 + 9];

            RoadVertex y0 = vertices[x * 10 + 10];
            RoadVertex y1 = vertices[x * 10 + 11];
            RoadVertex y2 = vertices[x * 10 + 12];
            RoadVertex y3 = vertices[x * 10 + 13];
            RoadVertex y4 = vertices[x * 10 + 14];
            RoadVertex y5 = vertices[x * 10 + 15];
            RoadVertex y6 = vertices[x * 10 + 16];
            RoadVertex y7 = vertices[x * 10 + 17];
            RoadVertex y8 = vertices[x * 10 + 18];
            RoadVertex y9 = vertices[x * 10 + 19];

            // Each RoadVertex here converts implicitly to its Index, which is its position in the
            // vertices list.
            triangleList.AddRange(new int[]
            {
                x9,y9,y0,
                x9,y0,x0,
                x0,y0,y1,
                x0,y1,x1,
                x1,y1,y2,
                x1,y2,x2,
                x2,y2,y3,
                x2,y3,x3,
                x3,y3,y4,
                x3,y4,x4,
                x4,y4,y5,
                x4,y5,x5,
                x5,y5,y6,
                x5,y6,x6,
                x6,y6,y7,
                x6,y7,x7,
                x7,y7,y8,
                x7,y8,x8,
                x8,y8,y9,
                x8,y9,x9
            });

        }


        // The vertices are built in world space; the mesh holds them in this transform's space.
        mesh.vertices = vertices.Select(o => transform.InverseTransformPoint(o.Vertex)).ToArray();

        mesh.triangles = triangleList.ToArray();

        mesh.normals = vertices.Select(o => o.Normal).ToArray();

        mesh.uv = vertices.Select(o => o.UV).ToArray();

        // Every vertex is bound to its own section's bone with weight 1, so neighbouring bones do
        // not blend.
        mesh.boneWeights = vertices.Select(o => new BoneWeight
        {
            boneIndex0 = o.BoneIndex,
            weight0 = 1
        }).ToArray();

        // Each bindpose is the bone's world-to-local matrix times this transform's local-to-world
        // matrix, taken from the same bone positions the vertices were built from.
        mesh.bindposes = innerParts.Select(o => o.worldToLocalMatrix * this.transform.localToWorldMatrix).ToArray();

        mesh.RecalculateBounds();
        // Replaces the Vector3.up normals assigned above with normals computed from the triangles.
        mesh.RecalculateNormals();

        meshFilter.mesh = mesh;

        SkinnedMeshRenderer r = GetComponent<SkinnedMeshRenderer>();
        // The bones array follows innerParts order, so BoneIndex i drives innerParts[i].
        r.bones = innerParts.ToArray();
        r.rootBone = head;
        r.sharedMesh = mesh;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Because each bone is parented to the one before it, the turns add up: 10 degrees of yaw over
    /// 5 segments turns the last section 40 degrees relative to the head.
    /// </summary>
    private void UpdateBoneRotations()
    {
        for (int i = 1; i < segments; i++)
        {
            innerParts[i].localRotation = Quaternion.Euler(AllBoneRotation);
        }
    }

    public override void Init()
    {

    }

    public override void CleanUp()
    {

    }
}

/// <summary>
/// Per-vertex record used while the mesh is built; its conversions let a vertex stand for its
/// position or for its list index.
/// </summary>
public class RoadVertex
{
    public Vector3 Vertex;
    public Vector3 Normal;
    public int Index;
    public int BoneIndex;
    public Vector2 UV;
    public float BoneWeight;


    /// <summary>
    /// Adding two vertices gives the sum of their positions, not a new vertex.
    /// </summary>
    public static Vector3 operator +(RoadVertex a, RoadVertex b)
    {
        return a.Vertex + b.Vertex;
    }
    public static implicit operator Vector3(RoadVertex a)
    {
        return a.Vertex;
    }
    public static implicit operator int(RoadVertex a)
    {
        return a.Index;
    }
}
