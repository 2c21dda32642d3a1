// Stand-in for the UI gradient helpers UITextGradient calls: the direction of a gradient angle,
// the matrix from a rect's local positions into gradient space, and the corners of a glyph quad.
using UnityEngine;

namespace GarnoNo.UIGradient
{
    public static class UIGradientUtils
    {
        /// <summary>
        /// An affine 2D transform: a 2x2 rotation and scale part plus a translation.
        /// </summary>
        public struct Matrix2x3
        {
            public float m00, m01, m02, m10, m11, m12;

            public static Vector2 operator *(Matrix2x3 m, Vector2 v)
            {
                return new Vector2(m.m00 * v.x + m.m01 * v.y + m.m02, m.m10 * v.x + m.m11 * v.y + m.m12);
            }
        }

        /// <summary>
        /// The corners of a glyph quad in the order UI text emits its four vertices: top left,
        /// top right, bottom right, bottom left, within a unit rect.
        /// </summary>
        public static readonly Vector2[] VerticePositions =
        {
            new Vector2(0f, 1f), new Vector2(1f, 1f), new Vector2(1f, 0f), new Vector2(0f, 0f)
        };

        /// <summary>
        /// The unit vector at angle degrees from the x axis, counter-clockwise.
        /// </summary>
        public static Vector2 RotationDir(float angle)
        {
            float rad = angle * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(rad), Mathf.Sin(rad));
        }

        /// <summary>
        /// Maps a position in rect to gradient space: x runs 0..1 across the rect along dir and y
        /// runs 0..1 along dir turned a quarter counter-clockwise, so with angle 0 the top edge is
        /// at y = 1 and with angle 90 the left edge is.
        /// </summary>
        public static Matrix2x3 LocalPositionMatrix(Rect rect, Vector2 dir)
        {
            Vector2 across = new Vector2(-dir.y, dir.x);
            Vector2 center = new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f);
            // The rect's extent along each axis, from one corner to the opposite one.
            float alongSize = Mathf.Abs(dir.x) * rect.width + Mathf.Abs(dir.y) * rect.height;
            float acrossSize = Mathf.Abs(across.x) * rect.width + Mathf.Abs(across.y) * rect.height;

            var m = new Matrix2x3();
            m.m00 = dir.x / alongSize;
            m.m01 = dir.y / alongSize;
            m.m02 = 0.5f - (dir.x * center.x + dir.y * center.y) / alongSize;
            m.m10 = across.x / acrossSize;
            m.m11 = across.y / acrossSize;
            m.m12 = 0.5f - (across.x * center.x + across.y * center.y) / acrossSize;
            return m;
        }
    }
}
