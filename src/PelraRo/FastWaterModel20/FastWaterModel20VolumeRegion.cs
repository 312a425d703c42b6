/*
 * Marks a volume region whose world position and radius the controller uploads.
 */
using UnityEngine;

namespace PelraRo.FastWaterModel20 {
    public class FastWaterModel20VolumeRegion : MonoBehaviour {
        public float radius = 10f;
    }
}
