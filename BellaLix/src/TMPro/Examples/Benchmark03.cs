/*
 * Spawns NumberOfNPC objects at the world origin, each showing a yellow "@" at font size 96. When
 * SpawnType is 0 they use TextMeshPro components; otherwise they use legacy TextMesh components
 * drawn with TheFont.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        private void Awake()
        {
            
        }



        // Start is called just before any of the Update methods is called the first time.
        private void Start()
        {
            // A count of zero or less spawns nothing; the default 12 stacks all twelve objects on
            // the same point.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Any value other than 0 takes the TextMesh branch, and only that branch reads
                // TheFont, so it must be assigned in that case.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMeshPro tm = go.AddComponent<TextMeshPro>();

                    tm.alignment = TextAlignmentOptions.Center;
                    tm.fontSize = 96;
                    tm.text = "@";
                    tm.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);
                    TextMesh tm = go.AddComponent<TextMesh>();

                    // The renderer is given the font's own material so the mesh draws glyphs from
                    // that font's texture.
                    tm.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    tm.font = TheFont;
                    tm.anchor = TextAnchor.MiddleCenter;
                    tm.fontSize = 96;
                    tm.color = new Color32(255, 255, 0, 255);
                    tm.text = "@";
                }
            }
        }
    }
}
