// Stand-in for Unity's CanvasGroup: holds alpha, interactable, blocksRaycasts and ignoreParentGroups;
// Selectable.IsInteractable reads them.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }
    }
}
