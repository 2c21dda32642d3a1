// Stand-in for Unity's UI graphics (UIBehaviour, Graphic, MaskableGraphic, Image, RawImage): they hold
// what is set and draw nothing; SetVerticesDirty rebuilds a plain quad and runs the mesh effects on it.
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            // Setting the color marks nothing dirty in this stub; Unity's Graphic calls
            // SetVerticesDirty when the color changes.
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>
        /// Rebuilds at once here; Unity only queues the graphic for a rebuild before the canvas
        /// draws.
        /// </summary>
        public virtual void SetVerticesDirty()
        {
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            foreach (var effect in GetComponents<BaseMeshEffect>())
            {
                if (effect.enabled)
                    effect.ModifyMesh(vh);
            }
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            Rect r = rectTransform != null ? rectTransform.rect : new Rect(0, 0, 0, 0);
            vh.AddVert(new UIVertex { position = new Vector3(r.xMin, r.yMin, 0), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMin, r.yMax, 0), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMax, r.yMax, 0), color = color });
            vh.AddVert(new UIVertex { position = new Vector3(r.xMax, r.yMin, 0), color = color });
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }
}
