// Stand-in for the Unity player's host side: start anew, run frames, click buttons, type, press keys, and the text screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DG.Tweening;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>An empty scene at time 0, reading its data under dataPath and saving under persistentDataPath.</summary>
        public static void Reset(string dataPath, string persistentDataPath)
        {
            Scene.Clear();
            DOTween.active.Clear();
            Input.pressed.Clear();
            Time.time = 0;
            Time.deltaTime = 0;
            Application.isQuitting = false;
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Directory.CreateDirectory(persistentDataPath);
            PlayerPrefs.Reset();
            UIButton.current = null;
            Activity.paid = false;
            lock (Debug.Lines)
                Debug.Lines.Clear();
        }

        public static void Frame(float seconds)
        {
            Scene.Frame(seconds);
        }

        /// <summary>The active objects under UIRoot, each with its path below it.</summary>
        static List<KeyValuePair<string, GameObject>> Shown()
        {
            List<KeyValuePair<string, GameObject>> list = new List<KeyValuePair<string, GameObject>>();
            GameObject root = GameObject.FindWithTag("UIRoot");
            if (root != null)
                foreach (Transform t in root.transform)
                    Collect(t, t.name, list);
            return list;
        }

        /// <summary>
        /// The camera shows world x within ±1.5 and y within ±1 (NGUI's UIRoot scales the screen to
        /// that); an object more than half a screen outside it is not shown.
        /// </summary>
        static bool InView(Transform t)
        {
            Vector3 p = t.position;
            return Math.Abs(p.x) <= 3 && Math.Abs(p.y) <= 2;
        }

        static void Collect(Transform t, string path, List<KeyValuePair<string, GameObject>> list)
        {
            if (!t.gameObject.activeSelf || t.gameObject.destroyed)
                return;
            if (InView(t))
                list.Add(new KeyValuePair<string, GameObject>(path, t.gameObject));
            foreach (Transform c in t)
                Collect(c, path + "/" + c.name, list);
        }

        /// <summary>The shown objects at that path, in screen order.</summary>
        static IEnumerable<GameObject> ShownAt(string path)
        {
            return Shown().Where(kv => kv.Key == path).Select(kv => kv.Value);
        }

        /// <summary>Clicks a shown button, with UIButton.current set while its onClick runs; false where there is none.</summary>
        public static bool Click(string path)
        {
            UIButton button = ShownAt(path).SelectMany(go => go.components).OfType<UIButton>().FirstOrDefault(b => !b.destroyed && b.enabled);
            if (button == null)
                return false;
            UIButton.current = button;
            try
            {
                EventDelegate.Execute(button.onClick);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            finally
            {
                UIButton.current = null;
            }
            return true;
        }

        /// <summary>Fills the input at a shown path (the scene holds one there).</summary>
        public static bool Type(string path, string text)
        {
            // Transform.Find makes the input there, as the scene holds it, if the code has not touched it yet.
            GameObject.FindWithTag("UIRoot").transform.Find(path);
            GameObject shown = ShownAt(path).FirstOrDefault();
            if (shown == null)
                return false;
            shown.GetComponent<UIInput>().value = text;
            return true;
        }

        /// <summary>The key counts as pressed during the next frame.</summary>
        public static bool Key(string key)
        {
            KeyCode code;
            if (!Enum.TryParse(key, true, out code) || !Enum.IsDefined(typeof(KeyCode), code))
                return false;
            Input.pressed.Add(code);
            return true;
        }

        /// <summary>
        /// The text screen: every shown object under UIRoot that holds a widget, button, bar or input,
        /// or has no children, by path; then the other objects at the scene's root and what each audio source plays.
        /// </summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, GameObject> kv in Shown())
            {
                List<string> parts = new List<string>();
                foreach (Component c in kv.Value.components)
                {
                    if (c.destroyed)
                        continue;
                    if (c is UILabel)
                        parts.Add("\"" + ((UILabel)c).text + "\"");
                    else if (c is UISprite)
                        parts.Add("sprite " + ((UISprite)c).spriteName);
                    else if (c is UITexture)
                        parts.Add("texture " + (((UITexture)c).mainTexture == null ? "-" : ((UITexture)c).mainTexture.name));
                    else if (c is UIProgressBar)
                        parts.Add("value " + ((UIProgressBar)c).value.ToString("0.##", CultureInfo.InvariantCulture));
                    else if (c is UIInput)
                        parts.Add("input \"" + ((UIInput)c).value + "\"");
                    else if (c is UIButton)
                        parts.Add("[button]");
                }
                // A leaf without a widget stands for the scene's art there.
                if (parts.Count > 0 || kv.Value.transform.children.Count == 0)
                    sb.AppendLine((kv.Key + "  " + string.Join("  ", parts)).TrimEnd());
            }
            sb.Append("scene: ").AppendLine(string.Join(", ", Scene.roots.Where(t => t.gameObject.activeSelf && t.gameObject.tag != "UIRoot").Select(t => t.name)));
            foreach (GameObject go in Scene.All())
                foreach (Component c in go.components)
                    if (c is AudioSource)
                    {
                        AudioSource a = (AudioSource)c;
                        sb.AppendLine(go.name + (a.enabled ? " on" : " off") + ", playing " + (a.Playing ?? "-") + ", last sound " + (a.lastSound ?? "-"));
                    }
            return sb.ToString();
        }
    }
}
