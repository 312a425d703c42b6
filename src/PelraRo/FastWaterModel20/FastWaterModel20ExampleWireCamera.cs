/*
 * Draws a wire overlay as an image effect. A hidden helper camera copies the camera currently
 * rendering and re-renders the scene into an offscreen texture using a replacement shader. A blend
 * material then combines that texture with the source image, tinted by COLOR, and writes the
 * result to the destination. The offscreen texture and helper camera are created lazily in
 * OnRenderImage. OnDisable tears down the blend material, the texture and the helper camera, using
 * DestroyImmediate outside play mode and Destroy during play.
 */
using UnityEngine;

namespace PelraRo.FastWaterModel20 {
    public class FastWaterModel20ExampleWireCamera : MonoBehaviour {
        [System.NonSerialized]
        private Shader __cameraMat;
        private Shader cameraMat {
            get {
                // The shader is found by name once, cached, and passed straight to
                // RenderWithShader.
                return __cameraMat ?? (__cameraMat = Shader.Find("Hidden/EM-X/FastWaterMobile20ExampleWireShader"));
            }
        }

        [System.NonSerialized]
        private Material __blendMat;
        private Material blendMat {
            get {
                // Unity's overloaded != treats a destroyed material as null, so after OnDisable
                // the next access builds a fresh hidden material.
                return (this.__blendMat != null) ? this.__blendMat :
                    (this.__blendMat = new Material(Shader.Find("Hidden/EM-X/FastWaterMobile20ExampleWireBlend")) {
                        hideFlags = HideFlags.HideAndDontSave
                    });
            }
        }
        void OnEnable() {
            __blendMat = new Material(Shader.Find("Hidden/EM-X/FastWaterMobile20ExampleWireBlend"));
        }

        void OnDisable() {
            if (blendMat) {
                if (!UnityEngine.Application.isPlaying) {
                    UnityEngine.Object.DestroyImmediate(blendMat);
                } else {
                    Destroy(blendMat);
                }
            }
            if (targetTexture) {
                if (!UnityEngine.Application.isPlaying) {
                    UnityEngine.Object.DestroyImmediate(targetTexture);
                } else {
                    Destroy(targetTexture);
                }
            }
            if (renderCamera) {
                var fl = renderCamera.GetComponent<FlareLayer>();
                if (fl) {
                    if (!UnityEngine.Application.isPlaying) {
                        UnityEngine.Object.DestroyImmediate(fl);
                    } else {
                        Destroy(fl);
                    }
                }
                if (!UnityEngine.Application.isPlaying) {
                    UnityEngine.Object.DestroyImmediate(renderCamera.gameObject);
                } else {
                    Destroy(renderCamera.gameObject);
                }
            }
        }

        private int _BlendTex = Shader.PropertyToID("_BlendTex");
        public Color COLOR;
        private int _COLOR = Shader.PropertyToID("_COLOR");

        private RenderTexture targetTexture;
        private Camera renderCamera;
        void OnRenderImage(RenderTexture src, RenderTexture dest) {
            if ((!targetTexture || src.width != targetTexture.width || src.height != targetTexture.height)) {
                // OnDisable frees the old texture, helper camera and blend material before a
                // texture of the new source size is made. For example, going from 1280x720 to
                // 1920x1080 rebuilds all three.
                OnDisable();
                targetTexture = new RenderTexture(src.width, src.height, 24) {
                    isPowerOfTwo = false,
                    hideFlags = HideFlags.HideAndDontSave,
                    name = "PelraRo/MobileWater/FastWaterModel20ExampleWireCamera-RenderTexture" + gameObject.name,
                    useMipMap = false,
                    autoGenerateMips = false,
                    wrapMode = TextureWrapMode.Clamp
                };
            }

            if (!renderCamera) {
                var go = new GameObject("_MobileWaterRenderWireCamera", new System.Type[] { typeof(Camera) });
                renderCamera = go.GetComponent<Camera>();
                go.hideFlags = HideFlags.HideAndDontSave;
                go.layer = 7;
            }
            // Copying the current camera keeps the wire pass aligned pixel for pixel with src.
            renderCamera.CopyFrom(Camera.current);
            renderCamera.transform.position = Camera.current.transform.position;
            renderCamera.transform.rotation = Camera.current.transform.rotation;

            renderCamera.clearFlags = CameraClearFlags.SolidColor;

            // The camera is enabled only for this manual render, then its target is cleared and it
            // is disabled again.
            renderCamera.enabled = true;
            renderCamera.targetTexture = targetTexture;
            renderCamera.RenderWithShader(cameraMat, null);
            renderCamera.targetTexture = null;
            renderCamera.enabled = false;

            blendMat.SetColor(_COLOR, COLOR);
            blendMat.SetTexture("_MainTex", src);
            blendMat.SetTexture(_BlendTex, targetTexture);

            // The blend material already holds the tint, the source and the wire render set just
            // above.
            Graphics.Blit(src, dest, blendMat);
        }
    }
}
