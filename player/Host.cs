using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lean.Touch;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// What the Unity player does: opens the first scenes, runs frames and passes on the player's touches and clicks.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// Game time that passes while the player acts with click, call, tap or drag.
        /// </summary>
        private const float ActionSeconds = 0.25f;

        public static void Start()
        {
            SceneManager.RegisterScene("Boot", Scenes.BuildBoot);
            SceneManager.RegisterScene("LoadingScreen", Scenes.BuildLoadingScreen);
            SceneManager.RegisterScene("Game", Scenes.BuildGame);
            SceneManager.LoadScene("Boot");
            SceneManager.LoadScene("LoadingScreen", LoadSceneMode.Additive);

            Image progressBar = GameObject.Find("LoadingProgressBar").GetComponent<Image>();
            float shownProgress = -1;
            for (int frame = 0; frame < 1000 && (SceneManager.GetActiveScene().name != "Game" || SceneManager.sceneCount > 2); frame++)
            {
                Engine.Step(Engine.FrameTime);
                if (progressBar != null && progressBar.fillAmount != shownProgress)
                {
                    shownProgress = progressBar.fillAmount;
                    Console.WriteLine("Loading: " + (int)(shownProgress * 100) + "%");
                }
            }
            Engine.Advance(1f);
            Console.WriteLine("Scenes: " + string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name)));
        }

        /// <summary>
        /// Runs one command line; false once the player quits.
        /// </summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            Console.WriteLine("> " + line.Trim());
            try
            {
                switch (words[0])
                {
                    case "tick":
                        Engine.Advance(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "click":
                        Click(words[1]);
                        Engine.Advance(ActionSeconds);
                        break;
                    case "call":
                        Call(words[1], words[2], words.Skip(3).ToArray());
                        Engine.Advance(ActionSeconds);
                        break;
                    case "tap":
                        LeanTouch.SimulateTap(FindSelectable(words[1]));
                        Engine.Advance(ActionSeconds);
                        break;
                    case "drag":
                        LeanTouch.SimulateDrag(FindSelectable(words[1]), TargetPosition(words[2]));
                        Engine.Advance(ActionSeconds);
                        break;
                    case "screen":
                        PrintScreen();
                        break;
                    case "pause":
                        Engine.Pause(true);
                        break;
                    case "resume":
                        Engine.Pause(false);
                        break;
                    case "quit":
                        // A phone app goes to the background before it is closed.
                        Engine.Pause(true);
                        Engine.Quit();
                        return false;
                    default:
                        Console.WriteLine("Commands: tick <seconds> | click <button> | call <object> <method> [arg] | tap <object> | drag <object> <target> | screen | pause | resume | quit");
                        break;
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine("Error: " + exception.Message);
            }
            return true;
        }

        #region Objects by name

        /// <summary>
        /// Active objects in creation order; a pooled copy answers to its prefab's name, and name#2 is the second of that name.
        /// </summary>
        private static GameObject Find(string name)
        {
            int index = 1;
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
            {
                name = name.Substring(0, hash);
            }
            List<GameObject> matches = ActiveObjects().Where(x => ShownName(x) == name).ToList();
            if (index < 1 || index > matches.Count) throw new HostException("no active object " + name);
            return matches[index - 1];
        }

        private static List<GameObject> ActiveObjects()
        {
            return Engine.AllObjects.Where(x => x != null && x.activeInHierarchy).ToList();
        }

        private static string ShownName(GameObject gameObject)
        {
            return gameObject.name.EndsWith("(Clone)") ? gameObject.name.Substring(0, gameObject.name.Length - 7) : gameObject.name;
        }

        /// <summary>
        /// A base stands for the penguin or gift box it holds.
        /// </summary>
        private static GameObject FindSelectable(string name)
        {
            GameObject gameObject = Find(name);
            if (gameObject.GetComponent<LeanSelectable>() != null) return gameObject;
            Pingu pingu = HeldPingu(gameObject);
            if (pingu == null) throw new HostException(name + " cannot be tapped or dragged");
            return pingu.gameObject;
        }

        private static Pingu HeldPingu(GameObject baseObject)
        {
            return ActiveObjects().Select(x => x.GetComponent<Pingu>()).FirstOrDefault(x => x != null && x.baseReference != null && x.baseReference.gameObject == baseObject);
        }

        private static Vector3 TargetPosition(string name)
        {
            GameObject target = Find(name);
            MergeableBase mergeBase = target.GetComponent<MergeableBase>();
            return mergeBase != null ? mergeBase.BasePosition : target.transform.position;
        }

        #endregion

        /// <summary>
        /// A finger on a button: its onClick runs only while it is visible, enabled and interactable.
        /// </summary>
        private static void Click(string name)
        {
            GameObject gameObject = Find(name);
            Button button = gameObject.GetComponent<Button>();
            if (button == null) throw new HostException(name + " is not a button");
            if (!Visible(gameObject)) throw new HostException(name + " is hidden");
            if (!button.enabled || !button.interactable) throw new HostException(name + " is " + (button.enabled ? "off" : "disabled"));
            try
            {
                button.onClick.Invoke();
            }
            catch (Exception exception)
            {
                Debug.LogError(exception.ToString());
            }
        }

        private static void Call(string objectName, string methodName, string[] args)
        {
            GameObject gameObject = Find(objectName);
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
                if (method == null) continue;

                object[] values = method.GetParameters().Select((parameter, i) => Convert(args[i], parameter.ParameterType)).ToArray();
                try
                {
                    method.Invoke(component, values);
                }
                catch (TargetInvocationException exception)
                {
                    Debug.LogError(exception.InnerException.ToString());
                }
                return;
            }
            throw new HostException(objectName + " has no " + methodName + " taking " + args.Length + " argument(s)");
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            if (type == typeof(string)) return text;
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Open screens, every visible text and button, and what can be tapped or dragged.
        /// </summary>
        private static void PrintScreen()
        {
            List<GameObject> visible = ActiveObjects().Where(Visible).ToList();
            Console.WriteLine("screens: " + string.Join(", ", visible.Where(x => x.GetComponent<MenuScreen>() != null).Select(x => x.name)));
            foreach (GameObject gameObject in visible)
            {
                Text text = gameObject.GetComponent<Text>();
                if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
                {
                    Console.WriteLine(gameObject.name + ": " + text.text);
                }
                Button button = gameObject.GetComponent<Button>();
                if (button != null)
                {
                    string state = !button.enabled ? "disabled" : button.interactable ? "on" : "off";
                    string sprite = button.image != null && button.image.sprite != null ? " " + button.image.sprite.name : "";
                    Console.WriteLine("button " + gameObject.name + ": " + state + sprite);
                }
                Pingu pingu = gameObject.GetComponent<Pingu>();
                if (pingu != null && pingu.baseReference != null)
                {
                    string what = pingu.MergeableType == MergeableType.GiftBox ? "tap " : "drag ";
                    Console.WriteLine(what + pingu.baseReference.name + " (" + pingu.MergeableType + " order " + pingu.Order + ")");
                }
                else if (pingu == null && gameObject.GetComponent<LeanSelectable>() != null)
                {
                    Console.WriteLine("tap " + UniqueName(gameObject, visible));
                }
            }
        }

        private static string UniqueName(GameObject gameObject, List<GameObject> visible)
        {
            string name = ShownName(gameObject);
            List<GameObject> sameName = ActiveObjects().Where(x => ShownName(x) == name).ToList();
            return sameName.Count > 1 ? name + "#" + (sameName.IndexOf(gameObject) + 1) : name;
        }

        /// <summary>
        /// Hidden: inactive, under a zero scale (a closed screen) or under a transparent canvas group.
        /// </summary>
        private static bool Visible(GameObject gameObject)
        {
            for (Transform transform = gameObject.transform; transform != null; transform = transform.parent)
            {
                if (transform.localScale.x == 0) return false;
                CanvasGroup group = transform.GetComponent<CanvasGroup>();
                if (group != null && group.alpha == 0) return false;
            }
            return true;
        }
    }

    public class HostException : Exception
    {
        public HostException(string message) : base(message) { }
    }
}
