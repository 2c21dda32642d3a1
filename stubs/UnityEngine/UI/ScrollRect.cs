// Stand-in for Unity's ScrollRect: holds content and raises onValueChanged in LateUpdate when the
// content has moved, as Unity does; no dragging or inertia of its own.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_PrevPosition;

        public RectTransform content { get; set; }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        // Content anchored at the top left of this rect: 0 is the left / bottom end, 1 the right / top.
        public Vector2 normalizedPosition
        {
            get
            {
                Vector2 hidden = content.rect.size - ((RectTransform)transform).rect.size;
                return new Vector2(hidden.x > 0 ? -content.anchoredPosition.x / hidden.x : 0f,
                                   hidden.y > 0 ? 1f - content.anchoredPosition.y / hidden.y : 1f);
            }
        }

        protected virtual void LateUpdate()
        {
            if (content == null || content.anchoredPosition == m_PrevPosition)
                return;
            m_PrevPosition = content.anchoredPosition;
            m_OnValueChanged.Invoke(normalizedPosition);
        }
    }
}
