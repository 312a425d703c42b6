/*
 * Each frame, collects the positions and radii of active child regions and uploads up to 30 of
 * them, plus their count, as arrays on the water renderer's shared material. It also runs in edit
 * mode.
 */
using UnityEngine;
namespace PelraRo.FastWaterModel20 {
    [ExecuteInEditMode]
    public class FastWaterModel20VolumeController : MonoBehaviour {
        public Material m;

        void Awake() {
            var r = GetComponent<Renderer>() ?? GetComponentInChildren<Renderer>();
            m = r.sharedMaterial;
        }


        private FastWaterModel20VolumeRegion[] resgions;
        private int oldCC = -1;
        private Vector4[] dest_p = new Vector4[30];
        private float[] dest_r = new float[30];
        void Update() {
            // The region list is refetched only when the direct child count changes.
            if (oldCC != transform.childCount) {
                oldCC = transform.childCount;
                resgions = GetComponentsInChildren<FastWaterModel20VolumeRegion>(true);
            }
            int j = 0;
            for (int i = 0; i < resgions.Length; i++) {
                if (!resgions[i].gameObject.activeSelf) continue;
                dest_p[j] = resgions[i].transform.position;
                dest_r[j] = resgions[i].radius;
                // Slots past j keep older values, and regions_count marks how many are current.
                if (++j == 30) break;
            }
            m.SetVectorArray("regions_p", dest_p);
            m.SetFloatArray("regions_R", dest_r);
            m.SetFloat("regions_count", j);
        }
    }
}
