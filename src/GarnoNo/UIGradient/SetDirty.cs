/*
 * Marks the referenced Graphic's vertices dirty every frame, so mesh effects on it rerun
 * continuously.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GarnoNo.UIGradient
{
    public class SetDirty : MonoBehaviour
    {
        public Graphic m_graphic;

        private void Reset()
        {
            m_graphic = GetComponent<Graphic>();
        }

        private void Update()
        {
            m_graphic.SetVerticesDirty();
        }
    }
}
