// Stand-in for UnityEngine.Rendering: the render enums that renderers hold (nothing is drawn).
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
