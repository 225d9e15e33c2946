/*
 * Represents one map world. Its index gives its display name and, on first access, its WorldInfo
 * from the game manager's world list, which is then cached. When asked, it sets up the world's
 * level progress and parallax, and it can show the next world's disabled state.
 */
using UnityEngine;
using SolvoTix;

namespace RenteNix {
    public class World : MonoBehaviourGM {
        [Space(10)]
        public int worldIndex;
        [Space(10)]
        public WorldAnother worldPrev;
        public WorldAnother worldNext;
        [Space(10)]
        public LevelProgress levelProgress;

        private WorldInfo worldInfo;
        /// <summary>
        /// For example, a worldIndex of 3 gives "World 3".
        /// </summary>
        public string Name { get { return "World " + worldIndex; } }
        public WorldInfo WorldInfo {
            get {
                // The lookup happens once; later reads return the cached entry.
                if (worldInfo == null) {
                    worldInfo = gm.worlds[worldIndex];
                }
                return worldInfo;
            }
        }
        /// <summary>
        /// Set from outside and passed to the level progress together with the world's last machine
        /// level.
        /// </summary>
        public int LevelToNextWorld { get; set; }

        void Awake() {
            Libs.Assert.IsAssigned(worldNext);
        }

        public void InitLevelProgress(GameObject arrow, bool line1) {
            // Worlds without a level progress skip this setup.
            if (!levelProgress) return;
            levelProgress.levelProgressArrow = arrow;
            levelProgress.Init(WorldInfo.lastMachineLevel, LevelToNextWorld, line1);
        }

        public void InitParallax(GameObject follow) {
            MapParallax mapParallax = gameObject.GetComponentInChildren<MapParallax>();
            if (mapParallax) {
                mapParallax.Init(follow);
                mapParallax = null;
            }
        }

        public void ShowDisabledStateInNext() {
            if (!worldNext) return;
            worldNext.ShowDisabledState();
        }

        public override void OnDestroy() {
            base.OnDestroy();
            worldInfo = null;
        }
    }
}
