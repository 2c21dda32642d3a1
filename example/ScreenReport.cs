using System.Linq;
using System.Text;
using GarnoNo;
using GarnoNo.iTweenSamples;
using GarnoNo.RubyFlow;
using GarnoNo.Splatter;
using GarnoNo.UIGradient;
using GarnoNo.Upgrade;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// What the screen shows, as text: each visible panel with its texts, active buttons and
    /// toggles, the filled bars, what the modules show (rubies, splats, joystick, iTween samples,
    /// cameras a blur switched off), then the player's score, currency and road.
    /// </summary>
    public static class ScreenReport
    {
        /// <summary>
        /// Walks each top-level object whose name ends in "Canvas", then appends the module lines
        /// and one closing line of player data.
        /// </summary>
        public static string Describe()
        {
            var report = new StringBuilder();
            foreach (var root in StandInHost.SceneObjects.Where(o => o.transform.parent == null && o.name.EndsWith("Canvas")))
            {
                Describe(root.transform, 0, report);
            }
            Modules(report);
            var data = SJUserDataManager.Instance;
            // Without a GameManager in the scene the score reads 0; the user data is read either
            // way.
            var game = Object.FindObjectOfType<GameManager>();
            report.Append("score: ").Append(game != null ? game.Score : 0)
                .Append("  high score: ").Append(data.HighScore)
                .Append("  currency: ").Append(data.Currency)
                .Append("  road: ").Append(data.RoadLevel + 1).AppendLine();
            return report.ToString();
        }

        /// <summary>
        /// Returning before the child loop drops the whole subtree, so children of an inactive or
        /// faded-out object are never listed. Each level indents two spaces, so depth 3 gives six.
        /// </summary>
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
            // Empty or near-invisible text (alpha at most 0.01) adds nothing.
            if (text != null && !string.IsNullOrEmpty(text.text) && text.alpha > 0.01f)
            {
                line.Append(" \"").Append(text.text).Append('"');
            }
            var image = node.GetComponent<Image>();
            // Only partly filled images are reported; a fill of 0.456 prints "fill 0.46".
            if (image != null && image.fillAmount < 1f)
            {
                line.Append(" fill ").Append(image.fillAmount.ToString("0.00"));
            }
            if (node.GetComponent<TabItem>() != null && node.GetComponent<TabItem>().IsActiveTab)
            {
                line.Append(" selected");
            }
            var raw = node.GetComponent<RawImage>();
            if (raw != null && raw.enabled && raw.texture != null)
            {
                line.Append(" image ").Append(raw.texture.width).Append('x').Append(raw.texture.height);
            }
            if (node.GetComponent<UITextGradient>() != null)
            {
                line.Append(Gradient(node.GetComponent<UITextGradient>()));
            }
            if (node.GetComponent<Button>() != null)
            {
                line.Append(node.GetComponent<Button>().interactable ? " [button]" : " [button, disabled]");
            }
            // Any Animator on the node is reported as a toggle, read from its "IsActive" bool.
            var toggle = node.GetComponent<Animator>();
            if (toggle != null)
            {
                line.Append(toggle.GetBool("IsActive") ? " (on)" : " (off)");
            }
            // A node with nothing to report still gets a line if it is a root, has children or
            // carries a CanvasGroup, so the tree's shape stays visible. Bare leaves are left out.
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

        /// <summary>
        /// The text's quad as the renderer builds it: the gradient tints its top and bottom corners.
        /// </summary>
        static string Gradient(UITextGradient gradient)
        {
            // Four vertices in the Graphic's own colour give ModifyMesh a quad to tint. Vertex 0
            // is read as the top and vertex 3 as the bottom.
            var mesh = new VertexHelper();
            for (int i = 0; i < 4; i++)
            {
                mesh.AddVert(new UIVertex { color = gradient.GetComponent<Graphic>().color });
            }
            gradient.ModifyMesh(mesh);
            UIVertex top = new UIVertex(), bottom = new UIVertex();
            mesh.PopulateUIVertex(ref top, 0);
            mesh.PopulateUIVertex(ref bottom, 3);
            return " gradient top " + top.color + " bottom " + bottom.color;
        }

        static void Modules(StringBuilder report)
        {
            foreach (var ruby in Object.FindObjectsOfType<Ruby>())
            {
                report.Append("ruby ").Append(ruby.RubyValue).Append(" at ").Append(ruby.transform.localPosition.xy())
                    .Append(" scale ").Append(ruby.transform.localScale.x.ToString("0.00")).AppendLine();
            }
            foreach (var splat in Object.FindObjectsOfType<Splatter>())
            {
                var sprite = splat.GetComponent<SpriteRenderer>();
                report.Append("splatter ").Append(sprite.sprite.name).Append(' ').Append(sprite.color)
                    .Append(" scale ").Append(splat.transform.localScale.x.ToString("0.00")).AppendLine();
            }
            foreach (var stick in Object.FindObjectsOfType<OnScreenJoystick>())
            {
                report.Append("joystick ").Append(stick.IsJoystickActive ? "held" : "free")
                    .Append(" horizontal ").Append(stick.Horizontal.ToString("0.00"))
                    .Append(" vertical ").Append(stick.Vertical.ToString("0.00"))
                    .Append(" base at ").Append(stick.transform.position.xy()).AppendLine();
            }
            foreach (var sample in Object.FindObjectsOfType<MoveSample>())
            {
                report.Append("MoveSample at ").Append(sample.transform.position).AppendLine();
            }
            foreach (var sample in Object.FindObjectsOfType<RotateSample>())
            {
                report.Append("RotateSample turned ").Append(sample.transform.eulerAngles).AppendLine();
            }
            // Only disabled cameras are listed.
            foreach (var camera in Object.FindObjectsOfType<Camera>().Where(c => !c.enabled))
            {
                report.Append(camera.name).AppendLine(" off");
            }
        }
    }
}
