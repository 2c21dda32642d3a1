using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the screen shows, as text: each visible panel with its texts, active buttons and
    /// toggles, the filled bars, then the player's score, currency and road.
    /// </summary>
    public static class ScreenReport
    {
        public static string Describe()
        {
            var report = new StringBuilder();
            foreach (var root in StandInHost.SceneObjects.Where(o => o.transform.parent == null && o.name.EndsWith("Canvas")))
            {
                Describe(root.transform, 0, report);
            }
            var data = SJUserDataManager.Instance;
            var game = Object.FindObjectOfType<GameManager>();
            report.Append("score: ").Append(game != null ? game.Score : 0)
                .Append("  high score: ").Append(data.HighScore)
                .Append("  currency: ").Append(data.Currency)
                .Append("  road: ").Append(data.RoadLevel + 1).AppendLine();
            return report.ToString();
        }

        static void Describe(Transform node, int depth, StringBuilder report)
        {
            if (!node.gameObject.activeInHierarchy)
            {
                return;
            }
            var group = node.GetComponent<CanvasGroup>();
            if (group != null && group.alpha <= 0.01f)
            {
                return;
            }
            var line = new StringBuilder();
            var text = node.GetComponent<TextMeshProUGUI>();
            if (text != null && !string.IsNullOrEmpty(text.text) && text.alpha > 0.01f)
            {
                line.Append(" \"").Append(text.text).Append('"');
            }
            var image = node.GetComponent<Image>();
            if (image != null && image.fillAmount < 1f)
            {
                line.Append(" fill ").Append(image.fillAmount.ToString("0.00"));
            }
            if (node.GetComponent<Button>() != null)
            {
                line.Append(node.GetComponent<Button>().interactable ? " [button]" : " [button, disabled]");
            }
            var toggle = node.GetComponent<Animator>();
            if (toggle != null)
            {
                line.Append(toggle.GetBool("IsActive") ? " (on)" : " (off)");
            }
            bool isPanel = group != null || node.parent == null || node.childCount > 0;
            if (line.Length > 0 || isPanel)
            {
                report.Append(new string(' ', depth * 2)).Append(node.name).Append(line).AppendLine();
            }
            foreach (Transform child in node)
            {
                Describe(child, depth + 1, report);
            }
        }
    }
}
