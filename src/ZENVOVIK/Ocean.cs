/*
 * Scrolls the ocean material's main and bump textures diagonally each frame and exposes the
 * surface height; MAIN_OCEAN holds the last instance started.
 */
using UnityEngine;

namespace ZENVOVIK
{
    public class Ocean : MonoBehaviour
    {
        public static Ocean MAIN_OCEAN = null;

        private Vector2 offset = Vector2.zero;

        void Start()
        {
            MAIN_OCEAN = this;
        }

        public float Height
        {
            get { return transform.position.y; }
        }

        void Update()
        {
            // Offset grows by 0.1 UV units per second on both axes.
            offset.x += 0.1f * Time.deltaTime;
            offset.y += 0.1f * Time.deltaTime;

            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", -0.01f * offset);
            GetComponent<Renderer>().material.SetTextureOffset("_BumpMap", offset);
        }
    }
}
