/*
 * Holds on/off flags for drawing each kind of world-map item, with a separate set for while
 * pinching, in a lazily created singleton component.
 */
using Kingdoms;
using UnityEngine;

namespace Kingdoms {
    public class WorldMapDrawingBehaviour : MonoBehaviour {

        private static WorldMapDrawingBehaviour instance = null;

        public bool DrawCapitals = true;
        public bool DrawCommonVillages = true;
        public bool DrawArmies = true;
        public bool DrawPeople = true;
        public bool DrawTraders = true;

        /// <summary>
        /// Pinching defaults keep only capitals on.
        /// </summary>
        public bool Pinching_DrawCapitals = true;
        public bool Pinching_DrawCommonVillages = false;
        public bool Pinching_DrawArmies = false;
        public bool Pinching_DrawPeople = false;
        public bool Pinching_DrawTraders = false;

        /// <summary>
        /// On first access creates a GameObject carrying the component; that one is returned until
        /// instance compares null again, as Unity makes destroyed objects do.
        /// </summary>
        public static WorldMapDrawingBehaviour Instance {
            get {
                if (instance == null) {
                    GameObject go = new GameObject();
                    go.name = "WorldMapDrawingToggle";
                    WorldMapDrawingBehaviour b = go.AddComponent<WorldMapDrawingBehaviour>();
                    instance = b;
                }
                return instance;
            }
        }

        private bool off = true;
        private bool hiding = false;

        void OnGUI() {

        }



    }


}
