/*
 * Drives the example scene's camera rig and its UI. It flies the rig by keyboard or on-screen
 * buttons, turns it by drag or touch, zooms with the scroll wheel, mixes ambient audio by height
 * and shows FPS or frame time. Button handlers cycle water buffer resolution, vsync and quality.
 * Movement runs in FixedUpdate through the Rigidbody when one is assigned, otherwise from Update
 * on the grandparent transform. Start publishes the static Instance that the cursor changer needs,
 * and the cursor it sets also decides whether dragging turns the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

namespace PelraRo.FastWaterModel20
{
    /// <summary>
    /// Shows cursor2 while the pointer is over this UI element and cursor1 after it leaves. Before
    /// the scene camera's Start has set Instance, it does nothing.
    /// </summary>
    public class FastWaterModel20ExampleCursorChanger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public void OnPointerExit(PointerEventData eventData)
        {
            if (FastWaterModel20ExampleSceneCamera.Instance)
                FastWaterModel20ExampleSceneCamera.SetCursor(FastWaterModel20ExampleSceneCamera.Instance.cursor1);
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (FastWaterModel20ExampleSceneCamera.Instance)
                FastWaterModel20ExampleSceneCamera.SetCursor(FastWaterModel20ExampleSceneCamera.Instance.cursor2);
        }
    }

    class FastWaterModel20ExampleSceneCamera : MonoBehaviour
    {
        /// <summary>
        /// When false, Start hides the FPS text and Update never writes to it.
        /// </summary>
        public bool UseFps = true;
        public Transform LightT;
        public GameObject[] tsg;
        int currentQuality;

        public AudioSource Music;
        public AudioSource TopAudtio;
        public AudioSource BottomAudio;

        public Rigidbody rb;
        public Transform pibvptR;

        public CanvasGroup controlObject;

        public Texture2D cursor1;
        public Texture2D cursor2;

        /// <summary>
        /// Toggled by AUD_SWITCH; while false, Update forces all three volumes to zero every frame.
        /// </summary>
        private bool AUDON = true;

        /// <summary>
        /// Selects the frame-time readout instead of the averaged FPS count.
        /// </summary>
        public bool FPS_AS_RENTERTIME;
        public FastWaterModel20Compiler[] mats;

        void OnEnable()
        {
            foreach (var t in tsg)
            {
                var terr = t.GetComponent<Terrain>();
                terr.detailObjectDistance = 2000;
                terr.collectDetailPatches = false;
                terr.heightmapPixelError = 31;
                var ppr = GetComponent<PostProcessLayer>();
                if (ppr)
                    ppr.enabled = false;
            }
        }

        /// <summary>
        /// On-screen keys currently held, filled by OnDown2 and emptied by OnUp2. A non-empty map
        /// also stops a single touch from turning the view.
        /// </summary>
        Dictionary<string, bool> pressed = new Dictionary<string, bool>();
        

       
        /// <summary>
        /// Frame counts for the last four quarter-second buckets; their sum is frames per second,
        /// so the starting values show 60.
        /// </summary>
        int[] fpsStack = new[] {15, 15, 15, 15};
        float sensa = 1;

        void LateUpdate()
        {
            
        }
        
        public void Quit()
        {
            Application.Quit();
        }

        /// <summary>
        /// Gives one shared buffer resolution (0 to 3) to every controller's compiler and every
        /// marker material. The first object found computes (old + 1) % 4, and all later ones
        /// receive that same value: if the first holds 3, everything becomes 0 and the label reads
        /// "[1/1] FULL". With onlyInit it only reads the first value found, mod 4, to set the
        /// label.
        /// </summary>
        public void WATER_QUALITY(bool onlyInit = false)
        {
            int? overrideResolution = null;
            if (onlyInit)
            {
                // get resolution
                foreach (var ctr in FindObjectsOfType<FastWaterModel20Controller>())
                {
                    // The null-coalescing keeps the first value found and ignores the rest.
                    overrideResolution = overrideResolution ?? (ctr.compiler.BufferResolution % 4);
                }
                foreach (var exm in FindObjectsOfType<FastWaterModel20ExampeMarker>())
                {
                    foreach (var mat in exm.mats)
                    {
                        overrideResolution = overrideResolution ?? (mat.BufferResolution % 4);
                    }
                }
            }
            else
            {
                foreach (var ctr in FindObjectsOfType<FastWaterModel20Controller>())
                {
                    // The assignment inside ?? runs only for the first compiler, so later ones
                    // copy its result instead of stepping their own value.
                    ctr.compiler.BufferResolution =
                        overrideResolution ?? (overrideResolution = (ctr.compiler.BufferResolution + 1) % 4).Value;
                }
                foreach (var exm in FindObjectsOfType<FastWaterModel20ExampeMarker>())
                {
                    foreach (var mat in exm.mats)
                    {
                        mat.BufferResolution =
                            overrideResolution ?? (overrideResolution = (mat.BufferResolution + 1) % 4).Value;
                    }
                }
            }
            // Value 0, 1, 2 or 3 gives label 1/1, 1/2, 1/4 or 1/8.
            var ires = overrideResolution.Value == 0
                ? "[1/1] FULL"
                : (overrideResolution.Value == 1 ? "[1/2] HALF" : (overrideResolution.Value == 2 ? "[1/4] QUARTER" : "[1/8] EIGHTH"));
            FindObjectsOfType<Text>().First(g => g.name == "V RES").text = ires;
        }

        /// <summary>
        /// Switches between the quality level named "ANDROID" and the level after it. The label
        /// reads ON while ANDROID is selected and OFF otherwise. Start selects ANDROID, so the
        /// first press turns the label to OFF.
        /// </summary>
        public void VSYNC()
        {
            var names = QualitySettings.names;
            for(int i = 0; i < names.Length; i++)
                if (names[i] == "ANDROID")
                {
                    if (QualitySettings.GetQualityLevel() == i)
                    {
                        QualitySettings.SetQualityLevel(i + 1, true);
                        FindObjectsOfType<Text>().First(g => g.name == "V SYNC").text = "V SYNC OFF";
                    }
                    else
                    {
                        QualitySettings.SetQualityLevel(i, true);
                        FindObjectsOfType<Text>().First(g => g.name == "V SYNC").text = "V SYNC ON";
                    }
                    break;
                }
        }

        public void QUALITY()
        {
            // Cycles 0, 1, 2, labelled HI, MID, LOW.
            currentQuality = (currentQuality += 1) % 3;
            var enableHigh = currentQuality > 0;
            var ppras = GetComponent<PostProcessVolume>();
            // Bloom stays on only at HI, and at LOW the whole post-process volume is disabled.
            ppras.profile.GetSetting<Bloom>().enabled.Override(!enableHigh);
            ppras.enabled = currentQuality != 2;
            First(FindObjectsOfType<Text>(), t => t.gameObject.name == "QUALTEXT").text =
                currentQuality == 0 ? "HI" : (currentQuality == 1 ? "MID" : "LOW");
            if (enableHigh)
            {
                // MID and LOW scale the first listed resolution down to 720 lines and keep its
                // aspect ratio: 1920x1080 gives a ratio of 1.5 and sets 1280x720.
                var ratio = Screen.resolutions[0].height / 720f;
                var w = Mathf.RoundToInt(Screen.resolutions[0].width / ratio);
                var h = Mathf.RoundToInt(Screen.resolutions[0].height / ratio);
                Screen.SetResolution(w, h, true);
                QualitySettings.SetQualityLevel(6, true);
            }
            else
            {
                Screen.SetResolution(Screen.resolutions[0].width, Screen.resolutions[0].height, true);
                QualitySettings.SetQualityLevel(5, true);
            }
        }

        public void AUD_SWITCH()
        {
            AUDON = !AUDON;
        }

        public void WIREFRAME()
        {
            GetComponent<FastWaterModel20ExampleWireCamera>().enabled =
                !GetComponent<FastWaterModel20ExampleWireCamera>().enabled;
        }

        /// <summary>
        /// Returns the transform that movement displaces: the Rigidbody's if one is set, otherwise
        /// the grandparent, which is also what FixedUpdate_ moves when there is no Rigidbody.
        /// </summary>
        public Transform _rb
        {
            get
            {
                if (rb)
                    return rb.transform;
                return transform.parent.parent;
            }
        }

        Text text;
        private float lastTime;
        private int counter;

        /// <summary>
        /// Linear search that returns the first element matching the predicate, or null if none
        /// matches.
        /// </summary>
        T First<T>(T[] ar, Func<T, bool> pr) where T : UnityEngine.Object
        {
            for (int i = 0; i < ar.Length; i++)
                if (pr(ar[i]))
                    return ar[i];
            return null;
        }

        /// <summary>
        /// Caps the output at 720 lines when the screen is taller: at 3840x2160 the ratio is 3, so
        /// it sets 1280x720. The label shows that size clipped to the camera's pixel size.
        /// Selecting ANDROID puts VSYNC in its ON state, and WATER_QUALITY(true) makes the
        /// resolution label match the materials.
        /// </summary>
        void Start()
        {
            var resol = Mathf.Min(Screen.currentResolution.width, Camera.main.pixelWidth);
            var resolr = Mathf.Min(Screen.currentResolution.height, Camera.main.pixelHeight);
            var actr = Screen.currentResolution.height;
            var ratio = (float) actr / 720;
            if (ratio > 1)
            Screen.SetResolution(resol = Mathf.RoundToInt(Screen.currentResolution.width / ratio),
               resolr = Mathf.RoundToInt(Screen.currentResolution.height / ratio), Screen.fullScreen);
            var tx = FindObjectsOfType<Text>().FirstOrDefault(t => t.gameObject.name == "Resol");
            if (tx)
                tx.text = Mathf.Min(resol, Camera.main.pixelWidth) + "x" +
                          Mathf.Min(resolr, Camera.main.pixelHeight);
            var names = QualitySettings.names;
            for (int i = 0; i < names.Length; i++)
                if (names[i] == "ANDROID")
                    QualitySettings.SetQualityLevel(i, true);
            StripTerrains();

            WATER_QUALITY(true);

            if (!UseFps)
            {
                var top = First(FindObjectsOfType<Text>(), t => t.gameObject.name == "FPS");
                if (top)
                    top.gameObject.SetActive(false);
            }

            // The cursor changer only acts from here on.
            Instance = this;

            Application.targetFrameRate = 120;
        }

        /// <summary>
        /// Last cursor set. Update allows drag-look only when this is unset or cursor1, so hovering
        /// a changer element blocks turning.
        /// </summary>
        public static Texture2D __SetCursor;

        /// <summary>
        /// While the cursor is hidden, the call returns early and __SetCursor keeps its previous
        /// value.
        /// </summary>
        public static void SetCursor(Texture2D cursor)
        {
            if (!Cursor.visible)
                return;
            __SetCursor = cursor;
            Cursor.SetCursor(cursor, new Vector2(0.15f, 0.1f), CursorMode.Auto);
        }

        public TerrainData[] td;

        void StripTerrains()
        {
            foreach (var t in td)
            {
            }
        }

        float? oldMpy;
        float? oldMpx;
        /// <summary>
        /// Music volume captured the first frame audio is on and restored every frame, so switching
        /// audio back on returns music to that level.
        /// </summary>
        float? mv = null;

        public static FastWaterModel20ExampleSceneCamera Instance;
        int fpspos;

        void Update()
        {
            if (LightT)
            {
                var euler = LightT.eulerAngles;
                // Light pitch swings between 25 and 35 degrees, one cycle about every 25 seconds
                // (sin(t/4) has period 8π).
                euler.x = Mathf.Lerp(25f, 35f, Mathf.Sin(Time.time / 4f) * 0.5f + 0.5f);
                LightT.rotation = Quaternion.Euler(euler);
            }

            if (!startField.HasValue)
                startField = GetComponent<Camera>().fieldOfView;
            var cam = GetComponent<Camera>();
            // Each scroll notch moves the target field of view by 5 degrees, clamped to 30..60,
            // and the camera eases toward it at 250 degrees per second. While the middle mouse
            // button is held, scrolling changes sensa instead.
            var hz = Input.GetKey(KeyCode.Mouse2) ? 0 : -Input.mouseScrollDelta.y*5;
            startField = Mathf.Clamp(startField.Value + hz, 30, 60);
            cam.fieldOfView = Mathf.MoveTowards(cam.fieldOfView, startField.Value, Time.deltaTime*250);

            // U hides every button whose name contains "style". Pressing U again reactivates
            // exactly those buttons, which disabled remembers.
            if (Input.GetKeyDown(KeyCode.U))
            {
                if (disabled != null)
                {
                    foreach (var b in disabled)
                        b.gameObject.SetActive(true);
                    disabled = null;
                }
                else
                {
                    disabled = FindObjectsOfType<Button>().Where(b => b.gameObject.name.ToLower().Contains("style")).ToArray();
                    foreach (var b in disabled)
                        b.gameObject.SetActive(false);
                }
            }

            // Without a Rigidbody, movement runs per frame and is scaled by deltaTime.
            if (!rb)
                FixedUpdate_();
            if (AUDON)
            {
                int swMin = 30;
                int swMax = 180;
                // Height factor (y - 100) / 120; Lerp clamps it to 0..1. At y = 100 the bottom
                // track targets 0.5/3 and the top 0.05/3; at y = 220 these swap to 0.2/3 and
                // 0.5/3. Volumes approach their targets at 0.25 per second.
                var hx = (transform.position.y - 100)/(swMax - swMin*2);
                BottomAudio.volume = Mathf.MoveTowards(BottomAudio.volume, Mathf.Lerp(0.2f, 0.5f, (1 - hx))/3, Time.deltaTime/4);
                TopAudtio.volume = Mathf.MoveTowards(TopAudtio.volume, Mathf.Lerp(0.05f, 0.5f, hx)/3, Time.deltaTime/4);
                Music.volume = mv ?? (mv = Music.volume).Value;
            }
            else
            {
                BottomAudio.volume = 0;
                TopAudtio.volume = 0;
                Music.volume = 0;
            }

            if (Input.GetKey(KeyCode.Mouse2))
            {
                // Middle mouse plus scroll changes sensa by 0.1 per frame, which scales movement
                // speed.
                if (Input.mouseScrollDelta.y > 0)
                    sensa += 0.1f;
                if (Input.mouseScrollDelta.y < 0)
                    sensa -= 0.1f;
            }

            var rbmin = 20;
            var rbmax = 80;
            // Maps body height 20..80 to 0..1. The compare-and-assign flags needMove on the first
            // frame (null differs) and whenever the height changes.
            if (Z_LERP != (Z_LERP = (this._rb.transform.position.y - rbmin) / (rbmax - rbmin)))
                needMove = true;

            if (FPS_AS_RENTERTIME)
            {
                // Once per whole second, 1/counter is the mean frame time over that second, and
                // Time.time - lastTime is the latest frame's delta.
                if ((int) lastTime != (int) Time.time)
                {
                    (text = text ? text : First(FindObjectsOfType<Text>(), t => t.gameObject.name == "FPS"))
                    .text = "FRAME TIME: " + (1f / counter).ToString("F3") + '\n' + (Time.time - lastTime);
                    counter = 0;
                }

                lastTime = Time.time;
                counter++;
            }
            else
            {
                counter++;
                // A quarter-second bucket has ended: its frame count goes into the ring, and the
                // sum of the four buckets gives frames over the last second.
                if ((int) (lastTime*fpsStack.Length) != (int) (Time.time*fpsStack.Length))
                {
                    fpsStack[fpspos = (fpspos += 1)%fpsStack.Length] = counter;
                    var count = 0;
                    foreach (var st in fpsStack)
                        count += st;
                    if (UseFps)
                        (text = text ? text : First(FindObjectsOfType<Text>(), t => t.gameObject.name == "FPS"))
                        .text = "FPS: " + count.ToString("F0");
                    counter = 0;
                }

                lastTime = Time.time;
            }

            // The controls fade in while the left mouse button or a touch is down, unless the
            // pointer is over an element showing cursor2.
            var showControls = (Input.GetKey(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.Mouse0) ||
                                Input.touchCount != 0) && (!__SetCursor || __SetCursor == cursor1);
            if (showControls)
            {
                if (!controlObject.gameObject.activeSelf)
                    controlObject.gameObject.SetActive(true);
                controlObject.alpha = Mathf.MoveTowards(controlObject.alpha, 1, Time.deltaTime);
                var koef = 1;
                var ftclick_x = 0f;
                var ftclick_y = 0f;
                // Touch-look runs only with two or more touches or no on-screen key held, so a
                // single touch on a move button does not turn the view. Touches in the bottom-left
                // 220x180 pixels are ignored.
                if (Input.touchCount > 1 || pressed.Count == 0)
                    for (int i = 0; i < Input.touchCount; i++)
                    {
                        var pos = Input.GetTouch(i).position;
                        if (pos.x < 220 && pos.y < 180) continue;
                        // The drag is scaled by screen size times 200: a 96-pixel drag on a
                        // 1920-wide screen gives 10.
                        ftclick_x += Input.GetTouch(i).deltaPosition.x / Screen.currentResolution.width * 200;
                        ftclick_y += Input.GetTouch(i).deltaPosition.y / Screen.currentResolution.height * 200;
                    }

                // The turn rate settles within about 0.01 s while touching and eases back to zero
                // over 0.02 s after release.
                sens = Vector2.SmoothDamp(sens, new Vector2(ftclick_x * koef, -ftclick_y * koef), ref sensv, 0.01f);
            }
            else
            {
                sens = Vector2.SmoothDamp(sens, new Vector2(0 , 0), ref sensv, 0.02f);
                controlObject.alpha = Mathf.MoveTowards(controlObject.alpha, 0, Time.deltaTime);
                if (controlObject.gameObject.activeSelf && controlObject.alpha == 0)
                    controlObject.gameObject.SetActive(false);
            }

            // Yaw turns pibvptR about world up, and pitch turns this transform about its own x
            // axis.
            if (sens.x != 0)
                pibvptR.Rotate(Vector3.up, sens.x, Space.World);
            if (sens.y != 0)
                transform.Rotate(sens.y, 0, 0,
                    Space.Self);
        }

        private void FixedUpdate()
        {
            if (rb)
                FixedUpdate_();
        }

        private void FixedUpdate_()
        {
            // Speed is 35, or 200 with Shift, times sensa. With a Rigidbody this becomes a
            // velocity scaled by fixedDeltaTime / 0.015, giving 46.7 at a 0.02 step. Without one
            // it is a per-frame distance scaled by deltaTime.
            var move = (Input.GetKey(KeyCode.LeftShift) ? 200 : 35) *
                       (!rb ? Time.deltaTime : Time.fixedDeltaTime / 0.015f) * sensa;

            // Only the last key enumerated from pressed is used, and only while some key or touch
            // is active.
            string tch = null;
            if (Input.anyKey || Input.touchCount != 0)
                foreach (var kvp in pressed)
                    tch = kvp.Key;

            // Velocity is cleared each step, so the body moves only while a key is held and does
            // not drift.
            if (rb)
                rb.velocity = Vector3.zero;

            // The world position before the camera's local z changes, used below to offset the
            // body.
            if (needMove)
                velocityoldPos = transform.position;

            if (!rb)
            {
                if (Input.GetKey(KeyCode.W) || tch == "W")
                    transform.parent.parent.transform.position += transform.forward * move;
                if (Input.GetKey(KeyCode.S) || tch == "S")
                    transform.parent.parent.transform.position += -transform.forward * move;
                if (Input.GetKey(KeyCode.A) || tch == "A")
                    transform.parent.parent.transform.position += -transform.right * move;
                if (Input.GetKey(KeyCode.D) || tch == "D")
                    transform.parent.parent.transform.position += transform.right * move;
                if (Input.GetKey(KeyCode.Space))
                    transform.parent.parent.transform.position += transform.up * move;
                if (Input.GetKey(KeyCode.LeftControl))
                    transform.parent.parent.transform.position += -transform.up * move;
            }
            else
            {
                if (Input.GetKey(KeyCode.W) || tch == "W")
                    rb.velocity += transform.forward * move;
                if (Input.GetKey(KeyCode.S) || tch == "S")
                    rb.velocity += -transform.forward * move;
                if (Input.GetKey(KeyCode.A) || tch == "A")
                    rb.velocity += -transform.right * move;
                if (Input.GetKey(KeyCode.D) || tch == "D")
                    rb.velocity += transform.right * move;
                if (Input.GetKey(KeyCode.Space))
                    rb.velocity += transform.up * move;
                if (Input.GetKey(KeyCode.LeftControl))
                    rb.velocity += -transform.up * move;
            }

            // When the height changed, the camera slides back along local z (y = 50 gives 0.5 and
            // z = -25.195). The body then moves by the opposite of the camera's world shift, so
            // the camera's world position stays put. Without a Rigidbody, z stays at -5.33.
            if (needMove)
            {
                if (rb)
                {
                    needMove = false;
                    var pss = transform.localPosition;
                    pss.z = Mathf.Lerp(-5.33f, -45.06f, Z_LERP.Value);
                    transform.localPosition = pss;

                    velocitynewPos = transform.position;
                    _rb.GetComponent<Rigidbody>()
                        .MovePosition(_rb.position - (velocitynewPos - velocityoldPos));
                }
                else
                {
                    var pss = transform.localPosition;
                    pss.z = -5.33f;
                    transform.localPosition = pss;
                }
            }
        }

        private float? Z_LERP;

        private bool needMove;
        float? startField;

        private Button[] disabled;

        private Vector2 sensv;
        private Vector2 sens;
        private Vector3 velocityoldPos;
        private Vector3 velocitynewPos;

        /// <summary>
        /// Holding a key that is already present adds nothing; OnUp2 on an absent key does nothing.
        /// </summary>
        public void OnDown2(string str)
        {
            if (!pressed.ContainsKey(str))
                pressed.Add(str, true);
        }

        public void OnUp2(string str)
        {
            pressed.Remove(str);
        }

        public void OnDown(string str)
        {
        }

        public void OnUp(string str)
        {
        }
    }
}
