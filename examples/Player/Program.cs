// The host example: does Unity's part for the game. Loads the scene, runs frames, passes input,
// and shows the scene as text. Commands, one per line on standard input:
//   frames N          run N frames of 1/30 s
//   click X Y         left click at that world point
//   press PATH        click the UI object at that path under the canvas (PATH#N: the Nth of several, from 0)
//   type PATH TEXT    set the text of an InputField
//   key NAME          press a key (a KeyCode name) for one frame
//   scene             print the active scene tree: names, positions, texts
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        const float FRAME = 1f / 30f;

        public static void Main()
        {
            Host.LoadScene("Scene");
            Host.RunFrame(FRAME);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#")) { continue; }
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(words, line.Trim());
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e);
                }
            }
            Host.Reset();
        }

        static void Run(string[] words, string line)
        {
            switch (words[0])
            {
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0; i--) { Host.RunFrame(FRAME); }
                    break;
                case "click":
                    var world = new Vector3(Num(words[1]), Num(words[2]), 0);
                    Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
                    Input.PressMouseButton(0);
                    Host.RunFrame(FRAME);
                    break;
                case "press":
                    var handlers = FindUI(line.Substring(6).Trim()).GetComponents<IPointerClickHandler>();
                    if (handlers.Length == 0) { throw new Exception("nothing to click at " + words[1]); }
                    foreach (var handler in handlers) { handler.OnPointerClick(new PointerEventData(EventSystem.current)); }
                    Host.RunFrame(FRAME);
                    break;
                case "type":
                    FindUI(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : string.Empty;
                    break;
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    Host.RunFrame(FRAME);
                    break;
                case "scene":
                    var sb = new StringBuilder();
                    foreach (var root in Host.Roots) { Print(root, 0, sb); }
                    Console.Write(sb.ToString());
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }

        static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // an active object under the canvas whose path ends with the given path: the last one,
        // or with #N the Nth in tree order
        static GameObject FindUI(string path)
        {
            int hash = path.LastIndexOf('#');
            var found = new List<Transform>();
            Find(GameObject.FindGameObjectWithTag("MainCanvas").transform, "", "/" + (hash < 0 ? path : path.Substring(0, hash)), found);
            int n = hash < 0 ? found.Count - 1 : int.Parse(path.Substring(hash + 1));
            if (n < 0 || n >= found.Count) { throw new Exception("no UI object at " + path); }
            return found[n].gameObject;
        }

        static void Find(Transform t, string prefix, string path, List<Transform> found)
        {
            if (!t.gameObject.activeSelf) { return; }
            if (prefix.EndsWith(path)) { found.Add(t); }
            foreach (Transform child in t) { Find(child, prefix + "/" + child.name, path, found); }
        }

        static void Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeSelf) { return; }
            var pos = go.transform.localPosition;
            sb.Append(' ', depth * 2).Append(go.name).Append(" (").Append(pos.x.ToString(CultureInfo.InvariantCulture))
              .Append(", ").Append(pos.y.ToString(CultureInfo.InvariantCulture)).Append(')');
            var renderer = go.GetComponent<Renderer>();
            if (renderer != null) { sb.Append(" sprite=").Append(renderer.material?.name).Append(renderer.enabled ? "" : " hidden"); }
            var text = go.GetComponent<TMP_Text>()?.text ?? go.GetComponent<Text>()?.text ?? go.GetComponent<InputField>()?.text;
            if (!string.IsNullOrEmpty(text)) { sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"'); }
            var button = go.GetComponent<Button>();
            if (button != null && !button.interactable) { sb.Append(" [disabled]"); }
            sb.AppendLine();
            foreach (Transform child in go.transform) { Print(child.gameObject, depth + 1, sb); }
        }
    }
}
