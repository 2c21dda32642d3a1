// Stand-in for TextMesh Pro's UI text (TMP_Text, TextMeshProUGUI): holds text, color and alpha;
// draws nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value; }
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
