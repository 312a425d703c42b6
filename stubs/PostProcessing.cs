// Stand-in for Unity's post-processing stacks (compile-only): the v2 layer, volume, profile and
// Bloom setting holders, and the v1 GraphicsUtils.Destroy used by src's MaterialFactory.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : MonoBehaviour { }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// A missing setting is created and added to the profile here. In the package, GetSetting
        /// gives null when the profile lacks that effect.
        /// </summary>
        public T GetSetting<T>() where T : PostProcessEffectSettings, new()
        {
            foreach (PostProcessEffectSettings s in settings)
                if (s is T found) return found;
            T added = new T();
            settings.Add(added);
            return added;
        }
    }

    public class BoolParameter
    {
        public bool value;
        public bool overrideState;

        public void Override(bool x)
        {
            overrideState = true;
            value = x;
        }
    }

    public class PostProcessEffectSettings
    {
        public BoolParameter enabled = new BoolParameter();
    }

    public class Bloom : PostProcessEffectSettings { }
}

namespace UnityEngine.PostProcessing
{
    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            if (obj != null) Object.Destroy(obj);
        }
    }
}
