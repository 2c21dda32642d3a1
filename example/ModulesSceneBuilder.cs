using UnityEngine;
using static Example.SceneKit;

namespace Example
{
    /// <summary>
    /// Builds ModulesScene: the GarnoNo modules and loose scripts that GameScene does not use,
    /// wired as a game would use them.
    /// </summary>
    public static class ModulesSceneBuilder
    {
        public const string SceneName = "ModulesScene";

        public static void Build()
        {
            UiNode("Canvas", null);
        }
    }
}
