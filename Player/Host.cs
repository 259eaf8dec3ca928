// The start: does the engine's part for the game (its two scenes as blank placeholders, frames, taps) and no more.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Player
{
    /// <summary>
    /// Registers the scenes and the prefab table with the engine stand-in, and runs the Player's
    /// commands: wait, show, tap, type, drag, back, quit.
    /// </summary>
    public static class Host
    {
        /// <summary>Prefab array lengths, where a popup's prefab sizes the arrays of a class it holds.</summary>
        private static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
        {
            { "OfferwallPopup2", 2 },
            { "FreeFactoryResultPopup", 4 },
            { "LegendForgePopup", 7 },
            { "LegendForgeItemPopup", 5 },
            { "RebirthHousePopup", 5 },
            { "LegendItemCell", 4 },
        };

        /// <summary>
        /// Program calls this before Start, because Start loads the Title scene by the name
        /// registered here.
        /// </summary>
        public static void Register()
        {
            Engine.RegisterScene("Title", LoadTitle);
            // The Game scene gets one placeholder object, named GameManager, that carries the
            // GameManager component.
            Engine.RegisterScene("Game", delegate { Placeholder.Build("GameManager", typeof(GameManager)); });
            Engine.ResourceHook = LoadResource;
        }

        /// <summary>Resets the engine and loads the Title scene, as the game's start does.</summary>
        public static void Start()
        {
            Engine.Reset();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Title");
        }

        /// <summary>
        /// Each Build call names an object and lists the components it carries; SwordSprite is
        /// built with none.
        /// </summary>
        private static void LoadTitle()
        {
            Placeholder.Build("SwordSprite");
            Placeholder.Build("TitleButton", typeof(UIButton), typeof(UISprite));
            Placeholder.Build("LoadingLabel", typeof(UILabel));
            Placeholder.Build("TitleSprite", typeof(UISprite));
            Placeholder.Build("TitleSprite_TW", typeof(UISprite));
            Placeholder.Build("TitleScript", typeof(TitleScript));
        }

        private static Object LoadResource(string path, Type type)
        {
            const string popupPath = "Prefab/Popup/";
            // The text after the prefix is used as a type name in the assembly holding
            // TitleScript, so "Prefab/Popup/LegendForgePopup" looks up the type LegendForgePopup;
            // if no such type exists, the load returns null.
            if (path.StartsWith(popupPath))
            {
                string name = path.Substring(popupPath.Length);
                Type popup = typeof(TitleScript).Assembly.GetType(name);
                if (popup == null)
                {
                    return null;
                }
                // The lambda gives the array length for each class the prefab holds: a type named
                // in ArrayLengths gets its listed length, and any other type gets 1. For example,
                // LegendForgePopup gets 7 and CombinationResultPopup gets 1.
                GameObject prefab = Placeholder.Prefab(name, popup, type =>
                {
                    int length;
                    return ArrayLengths.TryGetValue(type.Name, out length) ? length : 1;
                });
                WireCloseButton(prefab.GetComponent<HDPopup.PopupBase>());
                return prefab;
            }
            // Apart from popups, only these two fixed paths build a prefab; every other path
            // returns null.
            switch (path)
            {
                case "Prefab/Object/TitleObject":
                    return Placeholder.Prefab("TitleObject", typeof(UI2DSprite));
                case "Prefab/Object/SwordGloryAura":
                    return Placeholder.Prefab("SwordGloryAura");
            }
            return null;
        }

        /// <summary>The prefab's own wiring: a CloseButton runs the popup's DeleteMethod where it has one, else ClosePopup.</summary>
        private static void WireCloseButton(HDPopup.PopupBase popup)
        {
            // GetField with no binding flags finds only a public field, so the button is wired
            // only for a popup class that declares a public CloseButton.
            FieldInfo field = popup.GetType().GetField("CloseButton");
            HDButton button = field != null ? field.GetValue(popup) as HDButton : null;
            if (button != null)
            {
                // Only non-public instance methods are searched, so a public DeleteMethod would
                // not count and ClosePopup would be wired instead.
                bool delete = popup.GetType().GetMethod("DeleteMethod", BindingFlags.Instance | BindingFlags.NonPublic) != null;
                button.GetComponent<UIButton>().onClick.Add(new EventDelegate(popup, delete ? "DeleteMethod" : "ClosePopup"));
            }
        }

        /// <summary>Runs one command line and one frame after it; returns what it printed.</summary>
        public static string Execute(string line)
        {
            // The line splits into at most three words: the command, an object name and the rest
            // of the line left whole. So "type NameInput hello world" sets the text "hello world".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string output = string.Empty;
            // A blank line prints nothing and runs no frame.
            if (words.Length == 0)
            {
                return output;
            }
            switch (words[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same way on any system locale.
                    Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    output = Show();
                    break;
                case "tap":
                    output = Tap(words);
                    break;
                case "type":
                    // With no text after the name, the input is cleared.
                    output = WithObject(words[1], go => go.GetComponent<UIInput>().value = words.Length > 2 ? words[2] : string.Empty);
                    break;
                case "drag":
                    output = WithObject(words[1], go =>
                    {
                        Vector3 position = go.transform.localPosition;
                        // The drag moves the object only vertically, in local space: "drag List
                        // -200" lowers its y by 200.
                        position.y += float.Parse(words[2], CultureInfo.InvariantCulture);
                        go.transform.localPosition = position;
                    });
                    break;
                case "back":
                    Engine.PressBack();
                    break;
                // Program stops reading at "quit" before calling Execute, so this case matters
                // only to other callers; it returns without a frame.
                case "quit":
                    return output;
                default:
                    return "unknown command: " + words[0] + "\n";
            }
            // Every handled command except quit is followed by exactly one frame, including
            // commands that failed to find their object; an unknown command gets none.
            Engine.Frame();
            return output;
        }

        /// <summary>The active object NAME (with or without "(Clone)"), the newest when several match.</summary>
        public static GameObject Find(string name)
        {
            // When several active objects match, the last match in Engine.Objects is returned.
            return Engine.Objects.LastOrDefault(go => go.activeInHierarchy && (go.name == name || go.name == name + "(Clone)"));
        }

        private static string WithObject(string name, Action<GameObject> action)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                return "no active object " + name + "\n";
            }
            action(go);
            return string.Empty;
        }

        private static string Tap(string[] words)
        {
            // This check runs before the name is looked up, so while touch is blocked even an
            // unknown name reports "touch blocked".
            if (DataManager.instance.mTouchBlockFlag)
            {
                return "touch blocked\n";
            }
            // The third word splits again into a method name and an argument, and the argument
            // keeps any inner spaces.
            string[] rest = words.Length > 2 ? words[2].Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            string refused = null;
            string found = WithObject(words[1], go =>
            {
                if (rest.Length == 0)
                {
                    go.GetComponent<UIButton>().Click();
                }
                else if (!Wired(go, rest[0]))
                {
                    refused = "tap: " + rest[0] + " is no public method of a popup or the GameManager on " + words[1] + "\n";
                }
                else if (rest.Length == 1)
                {
                    go.SendMessage(rest[0]);
                }
                else
                {
                    int number;
                    float real;
                    // An int is tried before a float, so "3" passes an int and "2.5" a float. Any
                    // other text is looked up as an active object and is passed as null if none
                    // matches.
                    object arg = int.TryParse(rest[1], out number) ? number
                        : float.TryParse(rest[1], NumberStyles.Float, CultureInfo.InvariantCulture, out real) ? real
                        : (object)Find(rest[1]);
                    go.SendMessage(rest[0], arg);
                }
            });
            // A refusal message takes precedence over WithObject's result. If the object is
            // missing, the lambda never runs, so found carries the "no active object" message.
            return refused ?? found;
        }

        /// <summary>What a button can be wired to: a public method of the object's popup or GameManager, not the engine's.</summary>
        private static bool Wired(GameObject go, string method)
        {
            // The popup is checked first, so on an object that has both, only the popup's methods
            // count.
            MonoBehaviour target = go.GetComponent<HDPopup.PopupBase>();
            if (target == null)
            {
                target = go.GetComponent<GameManager>();
            }
            // IsAssignableFrom(typeof(MonoBehaviour)) is true for MonoBehaviour and each of its
            // base types. Inherited engine methods such as SendMessage are therefore refused,
            // while methods of PopupBase and its subclasses pass.
            return target != null && target.GetType().GetMethods().Any(m => m.Name == method && !m.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)));
        }

        /// <summary>Each active object with a label, and each active button, as the screen shows them.</summary>
        public static string Show()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                // A label takes precedence over a button, so an object with both prints only its
                // "name: text" line. Lines follow the order of Engine.Objects.
                UILabel label = go.GetComponent<UILabel>();
                if (label != null)
                {
                    screen.AppendFormat("{0}: {1}\n", go.name, label.text);
                }
                else if (go.GetComponent<UIButton>() != null)
                {
                    screen.AppendFormat("[{0}]\n", go.name);
                }
            }
            return screen.ToString();
        }
    }
}
