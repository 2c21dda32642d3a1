// Stand-in for Unity's UI mesh pieces (UIVertex, VertexHelper, BaseMeshEffect): a list of vertices
// that mesh effects read and rewrite; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Only position and color here; Unity's UIVertex also carries normal, tangent and UV fields.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount
        {
            get { return m_Verts.Count; }
        }

        public void AddVert(UIVertex v)
        {
            m_Verts.Add(v);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_Verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_Verts[i] = vertex;
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        private Graphic m_Graphic;

        protected Graphic graphic
        {
            get
            {
                if (m_Graphic == null)
                    m_Graphic = GetComponent<Graphic>();
                return m_Graphic;
            }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
