/*
 * Tints UI text vertices with a two-color gradient rotated by m_angle, multiplying the blend into
 * each vertex's existing color.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.UIGradient
{
    [AddComponentMenu("UI/Effects/Text Gradient")]
    public class UITextGradient : BaseMeshEffect
    {
        public Color m_color1 = Color.white;//left or top
        public Color m_color2 = Color.white;//right or bottom

        [Range(-180f, 180f)]
        public float m_angle;

        public override void ModifyMesh(VertexHelper vh)
        {
            if (enabled == false)
            {
                return;
            }

            Vector2 rotationDir = UIGradientUtils.RotationDir(m_angle);
            var localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0,0,1,1), rotationDir);

            var vertex = new UIVertex();

            for (int i = 0; i < vh.currentVertCount; i++)
            {
                vh.PopulateUIVertex(ref vertex, i);
                // Vertices are mapped by i % 4 onto a unit quad's corners, so each glyph quad of
                // four vertices gets the whole gradient on its own rather than one gradient
                // spanning the text.
                var position = UIGradientUtils.VerticePositions[i % 4];
                var localPosition = localPositionMatrix * position;
                // A blend y of 0 gives m_color2 and a y of 1 gives m_color1.
                vertex.color *= Color.Lerp(m_color2, m_color1, localPosition.y);

                vh.SetUIVertex(vertex, i);
            }
        }
    }
}
