/*
 * When enabled on a mobile platform, swaps shaders on every shared material of every renderer in
 * the scene, using an inspector-set list of original-to-replacement pairs; on other platforms it
 * does nothing.
 */
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class AutoMobileShaderSwitch : MonoBehaviour
    {
        [SerializeField] private ReplacementList m_ReplacementList;

        private void OnEnable()
        {
            if (!Application.isMobilePlatform)
            {
                return;
            }
            foreach (Renderer renderer in FindObjectsOfType<Renderer>())
            {
                // Shared materials are edited, so each change affects every renderer using that
                // material asset.
                foreach (Material material in renderer.sharedMaterials)
                {
                    foreach (ReplacementDefinition definition in m_ReplacementList.items)
                    {
                        // The break stops after the first matching pair; without it, pairs A→B and
                        // B→C would turn A into C.
                        if (material.shader == definition.original)
                        {
                            material.shader = definition.replacement;
                            break;
                        }
                    }
                }
            }
        }

        [System.Serializable]
        public class ReplacementDefinition
        {
            public Shader original;
            public Shader replacement;
        }

        [System.Serializable]
        public class ReplacementList
        {
            /// <summary>
            /// Starts empty, so the loop does nothing when no pairs are configured.
            /// </summary>
            public ReplacementDefinition[] items = new ReplacementDefinition[0];
        }
    }
}
