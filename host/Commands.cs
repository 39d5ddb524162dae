// Host example: the typed commands (show, tap, key, drag, pinch, gps, heading, android, wait, where, quit) that stand
// in for the player's screen and fingers, and for the Android activity's messages to the game. Each action is
// followed by one frame; tests drive the same code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityBase.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Each Run call parses one line and hands it to a helper that reads or acts on the scene
    /// through StandIn. Acting commands then advance frames so the game reacts before the next line
    /// is read.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Drag and pinch take MoveFrames + 2 touch frames (Began, ten Moved, Ended), then one more
        /// frame with no touches.
        /// </summary>
        const int MoveFrames = 10;

        /// <summary>Runs one command line; false once the program should end (quit).</summary>
        public static bool Run(string line)
        {
            line = line.Trim();
            // Blank lines and '#' comments are no-ops that advance no frame.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            // Repeated spaces are dropped. rest is everything after the command word, so "show
            // A/B" gets "A/B". Commands that take several numbers read a[1] onward directly, so a
            // missing number throws, and Program prints that as an error line.
            string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(a[0].Length).Trim();
            switch (a[0])
            {
                // quit ends at once, without a frame.
                case "quit":
                    return false;
                // show and where only read the scene, so they return without a frame and without
                // checking QuitRequested.
                case "show":
                    Show(rest);
                    return true;
                case "where":
                    Where(rest);
                    return true;
                // Tap advances its own frame.
                case "tap":
                    Tap(rest);
                    break;
                case "key":
                    // The key name is parsed ignoring case, so "key escape" gives KeyCode.Escape.
                    StandIn.PressKey(Enum.Parse<KeyCode>(rest, true));
                    Frames(1);
                    break;
                case "drag":
                    Drag(new Vector3(F(a[1]), F(a[2])), new Vector3(F(a[3]), F(a[4])));
                    break;
                case "pinch":
                    Pinch(new Vector3(F(a[1]), F(a[2])), F(a[3]), F(a[4]));
                    break;
                case "gps":
                    // "gps off" clears the location. Otherwise a[1] and a[2] are parsed as two
                    // invariant-culture doubles.
                    if (rest == "off")
                    {
                        StandIn.SetLocation(false, 0, 0);
                    }
                    else
                    {
                        StandIn.SetLocation(true, double.Parse(a[1], CultureInfo.InvariantCulture), double.Parse(a[2], CultureInfo.InvariantCulture));
                    }
                    Frames(1);
                    break;
                case "heading":
                    StandIn.SetHeading(F(rest));
                    Frames(1);
                    break;
                case "android":
                    // The first word after "android" and the text after it are the two arguments,
                    // so "android X hello world" passes "X" and "hello world".
                    AndroidActivity.UnitySendMessage(a[1], rest.Substring(a[1].Length).Trim());
                    Frames(1);
                    break;
                case "wait":
                    // wait takes seconds at 30 frames a second. "wait 0.5" runs 15 frames, and
                    // "wait 0.01" rounds to 0 and runs none.
                    Frames((int)Math.Round(F(rest) * 30));
                    break;
                default:
                    // An unknown word is reported and the session goes on, with no frame.
                    StandIn.Out.WriteLine("unknown command: " + a[0]);
                    return true;
            }
            // After an acting command, the session ends only if the game itself asked to quit.
            return !StandIn.QuitRequested;
        }

        static float F(string s)
        {
            // Invariant culture makes "0.5" parse the same whatever the machine's locale.
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        static void Frames(int n)
        {
            // Frames stop early once the game asks to quit, so a long wait doesn't keep stepping a
            // quitting game.
            for (int i = 0; i < n && !StandIn.QuitRequested; i++)
            {
                StandIn.Frame();
            }
        }

        /// <summary>The object at PATH: names from a root joined by '/', name[i] = the (i+1)th sibling of that name
        /// (active ones counted first, as `show` lists them, then the inactive ones).</summary>
        public static GameObject Find(string path)
        {
            // A null cur means the first path part is looked up among the root objects.
            Transform cur = null;
            foreach (string part in path.Trim('/').Split('/'))
            {
                string name = part;
                int index = 0;
                int open = part.LastIndexOf('[');
                // "Item[2]" gives name "Item" and index 2. open > 0 needs a non-empty name. If the
                // bracket text isn't a number, TryParse leaves index at 0 and the whole part stays
                // the name.
                if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
                {
                    name = part.Substring(0, open);
                }
                // OrderBy is stable, so actives keep sibling order ahead of inactives, matching
                // the indices Level prints.
                List<Transform> list = Children(cur).Where(t => t.name == name).OrderBy(t => t.gameObject.activeSelf ? 0 : 1).ToList();
                // A missing name or an index past the end gives null instead of throwing.
                if (index >= list.Count)
                {
                    return null;
                }
                cur = list[index];
            }
            return cur == null ? null : cur.gameObject;
        }

        /// <summary>Children in sibling order, or the active root objects when t is null.</summary>
        static IEnumerable<Transform> Children(Transform t)
        {
            if (t == null)
            {
                // Roots are found by scanning every Transform for one without a parent.
                return UnityEngine.Object.FindObjectsOfType<Transform>().Where(r => r.parent == null);
            }
            // GetChild by index keeps sibling order, which both Find's indices and Level's
            // numbering depend on.
            return Enumerable.Range(0, t.childCount).Select(t.GetChild);
        }

        static void Show(string path)
        {
            // "show /" lists only the root names. "show PATH" prints that object's subtree. A bare
            // "show" prints the scene name, the UI manager's tree, any message box outside it and
            // visible webview URLs.
            if (path == "/")
            {
                Level(Children(null), 0, false);
                return;
            }
            if (path.Length > 0)
            {
                GameObject go = Find(path);
                if (go == null)
                {
                    StandIn.Out.WriteLine("not found: " + path);
                    return;
                }
                // Level skips inactive objects, so an inactive target that Find does reach prints
                // nothing.
                Level(new[] { go.transform }, 0, true);
                return;
            }
            StandIn.Out.WriteLine("scene: " + StandIn.CurrentScene);
            UIManager ui = UIManager._Instance;
            if (ui != null)
            {
                Level(new[] { ui.transform }, 0, true);
            }
            // A message box under the UI manager was already printed with its tree, so only
            // detached ones print here. Either box may be null.
            foreach (FormMessageBox box in new[] { FormMessageBox._MessageBox, FormMessageBox._NetCheckErrorBox })
            {
                if (box != null && (ui == null || !box.transform.IsChildOf(ui.transform)))
                {
                    Level(new[] { box.transform }, 0, true);
                }
            }
            foreach (WebViewObject web in UnityEngine.Object.FindObjectsOfType<WebViewObject>())
            {
                // Only a visible webview with a URL is listed.
                if (web.Visibility && !string.IsNullOrEmpty(web.Url))
                {
                    StandIn.Out.WriteLine("webview: " + web.Url);
                }
            }
        }

        /// <summary>Prints the active objects of a level, repeated names as name[i], and their subtrees.</summary>
        static void Level(IEnumerable<Transform> items, int depth, bool deep)
        {
            // Names are counted per level, so three active "Item" siblings print as Item, Item[1]
            // and Item[2], which Find resolves back to the same objects.
            Dictionary<string, int> seen = new Dictionary<string, int>();
            foreach (Transform t in items)
            {
                if (!t.gameObject.activeSelf)
                {
                    // An inactive object's whole subtree is left out. Find can still reach it
                    // after the active ones.
                    continue;
                }
                // TryGetValue leaves n at 0 for a name not yet seen.
                seen.TryGetValue(t.name, out int n);
                seen[t.name] = n + 1;
                StandIn.Out.WriteLine(new string(' ', depth * 2) + (n == 0 ? t.name : t.name + "[" + n + "]") + Describe(t.gameObject));
                if (deep)
                {
                    Level(Children(t), depth + 1, true);
                }
            }
        }

        static string Describe(GameObject go)
        {
            // Tags are appended in a fixed component order, so the same object state always prints
            // the same line.
            StringBuilder sb = new StringBuilder();
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                // Line breaks are escaped so each object stays on one output line.
                sb.Append(" [Text \"").Append((text.text ?? "").Replace("\r", "\\r").Replace("\n", "\\n")).Append("\"]");
            }
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
            {
                sb.Append(" [TextMesh \"").Append(mesh.text).Append("\"]");
            }
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                sb.Append(toggle.isOn ? " [Toggle on]" : " [Toggle off]");
            }
            if (go.GetComponent<Button>() != null)
            {
                sb.Append(" [Button]");
            }
            Selectable sel = go.GetComponent<Selectable>();
            // [disabled] is shown for any Selectable that isn't interactable, Button or not.
            if (sel != null && !sel.interactable)
            {
                sb.Append(" [disabled]");
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                sb.Append(" [Slider ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
            }
            Image image = go.GetComponent<Image>();
            if (image != null && image.sprite != null)
            {
                sb.Append(" [Image ").Append(image.sprite.name).Append(']');
            }
            RawImage raw = go.GetComponent<RawImage>();
            if (raw != null)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, " [RawImage uv {0:0.##} {1:0.##}]", raw.uvRect.x, raw.uvRect.y));
            }
            // What the game's components change on screen, each only where it is not the default.
            Graphic graphic = go.GetComponent<Graphic>();
            // Only non-white colours print. The alpha comes from the float colour, so (1, 0, 0,
            // 0.5) prints "[Color #FF0000 a 0.5]".
            if (graphic != null && graphic.color != Color.white)
            {
                Color32 c = graphic.color;
                sb.Append(string.Format(CultureInfo.InvariantCulture, " [Color #{0:X2}{1:X2}{2:X2} a {3:0.##}]", c.r, c.g, c.b, graphic.color.a));
            }
            Transform t = go.transform;
            if (t.localScale != Vector3.one)
            {
                sb.Append(" [Scale ").Append(Numbers(t.localScale)).Append(']');
            }
            if (t.localRotation != Quaternion.identity)
            {
                // Rotation is shown as local Euler angles.
                sb.Append(" [Turn ").Append(Numbers(t.localEulerAngles)).Append(']');
            }
            // A grid's cells have the grid's cell size.
            if (t is RectTransform rect && rect.sizeDelta.y != 100f && (t.parent == null || t.parent.GetComponent<GridLayoutGroup>() == null))
            {
                // A height of 100 is left out. A sizeDelta.y of 240 prints "[Height 240]".
                sb.Append(string.Format(CultureInfo.InvariantCulture, " [Height {0:0.#}]", rect.sizeDelta.y));
            }
            Renderer renderer = go.GetComponent<Renderer>();
            // The texture name shows only when the renderer has a material with a main texture.
            if (renderer != null && renderer.m_Material != null && renderer.m_Material.mainTexture != null)
            {
                sb.Append(" [Texture ").Append(renderer.m_Material.mainTexture.name).Append(']');
            }
            Animator animator = go.GetComponent<Animator>();
            // An Animator state shows only once it differs from defaultState.
            if (animator != null && animator.m_State != null && animator.m_State != animator.defaultState)
            {
                sb.Append(" [Animator ").Append(animator.m_State).Append(']');
            }
            Animation animation = go.GetComponent<Animation>();
            if (animation != null)
            {
                // Only clips whose speed isn't 1 print, e.g. "[Animation Run speed 0.5]".
                foreach (KeyValuePair<string, AnimationState> clip in animation.m_States.Where(s => s.Value.speed != 1f))
                {
                    sb.Append(string.Format(CultureInfo.InvariantCulture, " [Animation {0} speed {1:0.###}]", clip.Key, clip.Value.speed));
                }
            }
            return sb.ToString();
        }

        static string Numbers(Vector3 v)
        {
            // Each value prints with up to two decimals, so (1, 0.5, 1) prints "1 0.5 1".
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##} {1:0.##} {2:0.##}", v.x, v.y, v.z);
        }

        /// <summary>A finger on the object, after the Start of what opened in the last frame: Button, else Toggle, else
        /// the EventTrigger's PointerClick, else OnMouseDown when it has an enabled collider.</summary>
        static void Tap(string path)
        {
            // Pending Start calls run before the lookup. Handlers that a form hooks up in Start
            // (FormBase.Start calls Init) are then in place when the tap fires.
            StandIn.StartPending();
            GameObject go = Find(path);
            // A missing or hidden target is reported, with no frame.
            if (go == null || !go.activeInHierarchy)
            {
                StandIn.Out.WriteLine((go == null ? "not found: " : "inactive: ") + path);
                return;
            }
            // The game sees a UI touch only for the length of the tap. finally clears the flag
            // even when a handler throws.
            EventSystem.PointerOverUI = IsUi(go);
            try
            {
                Button button = go.GetComponent<Button>();
                Toggle toggle = go.GetComponent<Toggle>();
                EventTrigger trigger = go.GetComponent<EventTrigger>();
                // Only the first matching kind is used, so a Button that also has an EventTrigger
                // gets only onClick. A non-interactable button takes the tap and does nothing.
                if (button != null)
                {
                    if (button.isActiveAndEnabled && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                }
                else if (toggle != null)
                {
                    if (toggle.isActiveAndEnabled && toggle.interactable)
                    {
                        // The toggle is flipped by setting isOn directly.
                        toggle.isOn = !toggle.isOn;
                    }
                }
                else if (trigger != null)
                {
                    trigger.OnPointerClick(new PointerEventData(EventSystem.current));
                }
                else if (go.GetComponents<Collider>().Any(c => c.enabled))
                {
                    // OnMouseDown needs only some enabled collider. The tap's screen position is
                    // never hit-tested.
                    go.SendMessage("OnMouseDown");
                }
                // One frame follows the tap even when nothing matched.
                Frames(1);
            }
            finally
            {
                EventSystem.PointerOverUI = false;
            }
        }

        /// <summary>A UI object: under a UI manager, or a graphic / event trigger of its own.</summary>
        static bool IsUi(GameObject go)
        {
            // The object counts as UI if it or any ancestor has a UIManager.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                if (t.GetComponent<UIManager>() != null)
                {
                    return true;
                }
            }
            return go.GetComponent<Graphic>() != null || go.GetComponent<EventTrigger>() != null;
        }

        static void Drag(Vector3 from, Vector3 to)
        {
            Vector3 last = from;
            // For "drag 0 0 100 0" the finger begins at (0,0) and moves 10 px a frame to (100,0).
            // At i = 11 the clamp holds it at (100,0) with zero delta and the phase is Ended.
            for (int i = 0; i <= MoveFrames + 1 && !StandIn.QuitRequested; i++)
            {
                Vector3 p = Vector3.Lerp(from, to, Mathf.Clamp01(i / (float)MoveFrames));
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > MoveFrames ? TouchPhase.Ended : TouchPhase.Moved;
                // The mouse follows the finger and is released on the Ended frame.
                StandIn.SetMouse(phase != TouchPhase.Ended, p);
                StandIn.SetTouches(Finger(0, p, p - last, phase));
                last = p;
                StandIn.Frame();
            }
            // Touches are cleared before the settling frame, so the game sees no finger
            // afterwards.
            StandIn.SetTouches();
            Frames(1);
        }

        static void Pinch(Vector3 centre, float d1, float d2)
        {
            float last = d1;
            // d1 and d2 are the finger spacing at the start and end. For "pinch 500 800 200 400"
            // the fingers go from x 400 and 600 to x 300 and 700.
            for (int i = 0; i <= MoveFrames + 1 && !StandIn.QuitRequested; i++)
            {
                float d = Mathf.Lerp(d1, d2, Mathf.Clamp01(i / (float)MoveFrames));
                TouchPhase phase = i == 0 ? TouchPhase.Began : i > MoveFrames ? TouchPhase.Ended : TouchPhase.Moved;
                // Each finger takes half the spacing change in opposite directions: 20 px wider a
                // frame means 10 px each way.
                Vector3 half = new Vector3(d / 2, 0), step = new Vector3((d - last) / 2, 0);
                StandIn.SetTouches(Finger(0, centre - half, -step, phase), Finger(1, centre + half, step, phase));
                last = d;
                StandIn.Frame();
            }
            StandIn.SetTouches();
            Frames(1);
        }

        static Touch Finger(int id, Vector3 pos, Vector3 delta, TouchPhase phase)
        {
            return new Touch { fingerId = id, position = pos, deltaPosition = delta, phase = phase };
        }

        static void Where(string path)
        {
            GameObject go = Find(path);
            Camera cam = Camera.main;
            if (go == null || cam == null)
            {
                StandIn.Out.WriteLine(go == null ? "not found: " + path : "no main camera");
                return;
            }
            // The object's world position is projected through the main camera and printed to
            // whole pixels, e.g. "Ball: 540 960".
            Vector3 p = cam.WorldToScreenPoint(go.transform.position);
            StandIn.Out.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}: {1:0} {2:0}", path, p.x, p.y));
        }
    }
}
