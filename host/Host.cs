// The host: does the Unity player's part and no more. It builds the scenes' objects as the scenes
// would hold them, steps frames at a fixed rate and turns commands into pointer clicks, values, keys
// and waits. The tests drive the game through the same class.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GameHost
{
    public class Host
    {
        public const float FrameTime = 1f / 30f;
        /// <summary>Game time let run after each command, so that its effects settle.</summary>
        public float SettleSeconds = 1f;
        private readonly TextWriter output;

        public bool Quit { get; private set; }

        public Host(TextWriter output)
        {
            this.output = output;
        }

        /// <summary>Builds the MainScene and runs until the first screen is up.</summary>
        public void Start()
        {
            Engine.Reset();
            Application.quitting -= OnQuit;
            Application.quitting += OnQuit;
            Engine.RegisterScene(SceneNames.MainScene.ToString(), BuildMainScene);
            Engine.RegisterScene(SceneNames.Harbor.ToString(), BuildHarborScene);
            Engine.RegisterScene(SceneNames.Game.ToString(), BuildGameScene);
            Engine.LoadSceneNow(SceneNames.MainScene.ToString());
            Wait(4f);
        }

        private void OnQuit()
        {
            Quit = true;
        }

        #region Scenes
        private static GameObject SceneObject(string name, Transform parent = null)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        private static void Activate(GameObject go)
        {
            Engine.FillUnsetFields(go);
            go.SetActive(true);
        }

        private static void BuildMainScene()
        {
            GameObject gameManagerObject = SceneObject("GameManager");
            GameManager gameManager = gameManagerObject.AddComponent<GameManager>();
            gameManager.showTitleScreen = true;
            gameManager.runGameFromStart = true;
            AllSounds allSounds = gameManagerObject.AddComponent<AllSounds>();
            allSounds.soundStructure = Enum.GetNames(typeof(SoundNames))
                .Select(n => new SoundsStructure { soundName = n, soundNameString = n, soundNameAudioClip = new AudioClip { name = n } }).ToList();
            SceneObject("AudioListener", gameManagerObject.transform).AddComponent<AudioListener>();
            gameManagerObject.transform.Find("AudioListener").gameObject.SetActive(true);

            GameObject canvasCamera = SceneObject("CanvasCamera");
            canvasCamera.AddComponent<Camera>();
            UnityEngine.Object.DontDestroyOnLoad(canvasCamera);
            Activate(canvasCamera);
            foreach (string canvasName in new[] { "InterfaceCanvas", "PopupCanvas" })
            {
                GameObject canvas = SceneObject(canvasName);
                canvas.AddComponent<RectTransform>();
                canvas.AddComponent<Canvas>();
                UnityEngine.Object.DontDestroyOnLoad(canvas);
                Activate(canvas);
            }
            Activate(gameManagerObject);
        }

        private static void BuildHarborScene()
        {
            GameObject harbor = SceneObject("HarborManager");
            harbor.AddComponent<HarborManager>();
            Activate(harbor);
        }

        /// <summary>The sea: the map the ports stand on, the level, the weather sounds and the camera.</summary>
        private static void BuildGameScene()
        {
            Activate(SceneObject("WorldMap"));

            GameObject sounds = SceneObject("SoundsEffects");
            SoundEffectProperties properties = ScriptableObject.CreateInstance<SoundEffectProperties>();
            properties.soundEffectPops = new[] { new SoundEffectProps { type = SoundEffectType.Thunder, audioClip = new AudioClip { name = "Thunder" } } };
            SetField(sounds.AddComponent<SoundsEffects>(), "soundsEffect", properties);
            Activate(sounds);

            GameObject level = SceneObject("LevelManager");
            SetField(level.AddComponent<LevelManager>(), "buildingsMaterials", new[] { new Material { name = "Buildings" } });
            level.SetActive(true);

            GameObject camera = SceneObject("GameCamera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            Activate(camera);
        }

        /// <summary>A serialized private field, as the scene file would set it.</summary>
        private static void SetField(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
        }
        #endregion

        #region Frames
        public void Step()
        {
            Engine.Step(FrameTime);
        }

        public void Wait(float seconds)
        {
            for (float t = 0f; t < seconds && !Quit; t += FrameTime)
            {
                Step();
            }
        }
        #endregion

        #region Commands
        /// <summary>Runs one command line; unknown commands are reported.</summary>
        public void Execute(string line)
        {
            string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return;
            }
            string arg = parts.Length > 1 ? parts[1] : null;
            try
            {
                switch (parts[0])
                {
                    case "click": Click(arg); break;
                    case "hold": Press(arg, parts.Length > 2 ? Number(parts[2]) : SettleSeconds); break;
                    case "set": Set(arg, parts.Length > 2 ? parts[2] : ""); break;
                    case "key": Key(arg, parts.Length > 2 ? Number(parts[2]) : SettleSeconds); break;
                    case "wait": Wait(Number(arg)); break;
                    case "show": output.Write(Show()); break;
                    case "quit": Quit = true; break;
                    default: output.WriteLine("unknown command: " + line); break;
                }
            }
            catch (Exception e)
            {
                // As the player does, an exception in the game's handler is logged and the game goes on.
                Engine.Errors.Add(e);
                output.WriteLine("Error: " + e);
            }
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static GameObject OpenPopup()
        {
            GameObject popup = GameManager.Instance != null ? GameManager.Instance.AssetsLoader.CurrentPopUp() : null;
            return popup != null && popup.activeInHierarchy ? popup : null;
        }

        private static GameObject OpenInterface()
        {
            GameObject screen = GameManager.Instance != null ? GameManager.Instance.AssetsLoader.GetCurrentInterface() : null;
            return screen != null ? screen : null;
        }

        /// <summary>The screen that takes input: the open popup, which covers the interface, else the open interface.</summary>
        private static GameObject OpenScreen()
        {
            return OpenPopup() ?? OpenInterface();
        }

        /// <summary>The object of that name, or path under the screen, on the open screen (hidden ones too, unless
        /// only the usable ones are asked for); NAME#N is the N-th of several of that name.</summary>
        private static T FindUnder<T>(string name, Func<T, bool> usable = null) where T : Component
        {
            GameObject root = OpenScreen();
            int mark = name.LastIndexOf('#');
            int index = mark > 0 ? int.Parse(name.Substring(mark + 1)) - 1 : 0;
            name = mark > 0 ? name.Substring(0, mark) : name;
            return root == null ? null : root.GetComponentsInChildren<T>(true).Where(c => (c.name == name || PathOf(c.transform, root) == name) && (usable == null || usable(c))).Skip(index).FirstOrDefault();
        }

        /// <summary>A pointer click through MyButton: down, up, click.</summary>
        public void Click(string name)
        {
            Press(name, 0f);
        }

        /// <summary>A pointer held on the button while the game runs that long, then let go over it: down, up, click.</summary>
        public void Press(string name, float seconds)
        {
            GameObject root = OpenScreen();
            if (root == null)
            {
                output.WriteLine("no screen to click on");
                return;
            }
            // Where several buttons share the name, the visible one.
            MyButton button = FindUnder<MyButton>(name, b => b.gameObject.activeInHierarchy);
            if (button == null)
            {
                output.WriteLine(FindUnder<MyButton>(name) != null ? name + " is hidden" : "no button " + name + " on " + root.name);
                return;
            }
            PointerEventData pointer = new PointerEventData(null) { pointerId = -1 };
            button.OnPointerDown(pointer);
            Wait(seconds);
            button.OnPointerUp(pointer);
            button.OnPointerClick(pointer);
            Wait(SettleSeconds);
        }

        /// <summary>The value of a slider, scrollbar, input field or colour picker (#RRGGBB).</summary>
        public void Set(string name, string value)
        {
            Slider slider = FindUnder<Slider>(name);
            Scrollbar scrollbar = FindUnder<Scrollbar>(name);
            InputField input = FindUnder<InputField>(name);
            uCPf.ColorPicker picker = FindUnder<uCPf.ColorPicker>(name);
            if (picker != null)
            {
                int rgb = Convert.ToInt32(value.TrimStart('#'), 16);
                picker.color = new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f);
            }
            else if (slider != null && !slider.IsInteractable())
            {
                output.WriteLine(name + " is locked");
                return;
            }
            else if (slider != null)
            {
                slider.value = Number(value);
            }
            else if (scrollbar != null)
            {
                scrollbar.value = Number(value);
            }
            else if (input != null)
            {
                input.text = value;
                input.onEndEdit.Invoke(value);
            }
            else
            {
                output.WriteLine("no slider, scrollbar, input field or colour picker named " + name);
                return;
            }
            Wait(SettleSeconds);
        }

        /// <summary>Holds a key while the game runs for the given seconds.</summary>
        public void Key(string key, float seconds)
        {
            KeyCode code = (KeyCode)Enum.Parse(typeof(KeyCode), key, true);
            Input.SetKey(code, true);
            Wait(seconds);
            Input.SetKey(code, false);
            Step();
        }

        /// <summary>The open interface and popup: the text of each Text, the value of each slider and the visible buttons.</summary>
        public string Show()
        {
            StringBuilder text = new StringBuilder();
            Describe(text, "interface", OpenInterface());
            Describe(text, "popup", OpenPopup());
            return text.ToString();
        }

        /// <summary>The names from under the root down to the object, joined by '/'.</summary>
        private static string PathOf(Transform t, GameObject root)
        {
            string path = t.name;
            for (Transform p = t.parent; p != null && p != root.transform; p = p.parent)
            {
                path = p.name + "/" + path;
            }
            return path;
        }

        private static void Describe(StringBuilder text, string kind, GameObject root)
        {
            if (root == null)
            {
                return;
            }
            text.AppendLine(kind + " " + root.name);
            foreach (Component c in root.GetComponentsInChildren<Component>())
            {
                if (c is Text label && label.enabled && !string.IsNullOrEmpty(label.text))
                {
                    text.AppendLine("  " + PathOf(c.transform, root) + ": " + label.text);
                }
                else if (c is Slider slider)
                {
                    text.AppendLine("  " + PathOf(c.transform, root) + " = " + slider.value.ToString(CultureInfo.InvariantCulture));
                }
            }
            text.AppendLine("  buttons: " + string.Join(", ", root.GetComponentsInChildren<MyButton>().Select(b => b.name)));
        }
        #endregion
    }
}
