/*
 * Caches one Material per shader name, creating it on the first request and reusing it after that.
 * Dispose destroys every cached material and empties the cache.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        private Dictionary<string, Material> m_Materials;
 

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material result;

            if (!m_Materials.TryGetValue(shaderName, out result))
            {
                // For a shader name that can't be found, this throws and caches nothing, so the
                // next call searches again.
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }


                // The name keeps only the text after the last slash, so "A/B/Name" gives "PostFX -
                // Name". A name with no slash is used whole, since LastIndexOf returns -1.
                result = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave

                };

                m_Materials.Add(shaderName, result);
               
               
          
            }

            return result;
        }

        public void Dispose()
        {
        
            foreach (var mat in m_Materials)
                GraphicsUtils.Destroy(mat.Value);

            m_Materials.Clear();
        }
    }
}
