// Stand-in for the FastWaterModel20 asset's compiler and controller (compile-only): a water
// material setting holder and the component that uses one.
using UnityEngine;

namespace PelraRo.FastWaterModel20
{
    public class FastWaterModel20Compiler : ScriptableObject
    {
        public int BufferResolution;
    }

    public class FastWaterModel20Controller : MonoBehaviour
    {
        public FastWaterModel20Compiler compiler;

        public void ReplaceMaterial(FastWaterModel20Compiler newCompiler) { compiler = newCompiler; }
    }
}
