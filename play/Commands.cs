// The typed commands: press, drag, wait, show, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
    public static class Commands
    {
        /// <summary>
        /// Numbers are read and written with the invariant culture, so "0.5" parses and fills print
        /// as "0.50" under any machine locale. Under a comma-decimal locale, current-culture
        /// parsing would misread "0.5".
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Splits the line on spaces and dispatches on the first word. Blank lines and lines
        /// starting with # return empty text, so a script can hold comments. Returned text is
        /// whatever should be printed, and it ends in a newline when not empty. A command given
        /// fewer words than it reads throws IndexOutOfRangeException out of Execute. A number that
        /// won't parse throws FormatException from F.
        /// </summary>
        public static string Execute(string line)
        {
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) return "";
            switch (w[0])
            {
                // Every word after the target is joined back into one argument, so "press A.B Game
                // Over" passes "Game Over". Runs of spaces collapse to one, because
                // RemoveEmptyEntries already dropped the empty pieces.
                case "press": return Press(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null);
                case "drag": Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4])); return "";
                // The wait length is in seconds, parsed as a float and handed to Host.Run.
                case "wait": Host.Run(F(w[1])); return "";
                case "show": return Show();
                // An unknown word does not throw. It returns a message, so the rest of a script
                // still runs.
                default: return "unknown command: " + w[0] + "\n";
            }
        }

        /// <summary>
        /// Parses with the invariant culture, so "1,5" throws FormatException instead of being read
        /// as one and a half.
        /// </summary>
        static float F(string s) => float.Parse(s, Inv);

        // What a Button or EventTrigger does: where a scene Button calls the method, a tap on one that can be tapped;
        // else calls the public method on the scene's object of that type.
        public static string Press(string target, string arg)
        {
            // The last dot splits type from method, so the method name never contains a dot.
            int dot = target.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("press takes Type.Method, not " + target);
            string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            // Matches on the type's simple Name without namespace, across the assembly that holds
            // GameController. If two types share a name, the first one GetTypes returns is used.
            Type type = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName)
                ?? throw new ArgumentException("no type " + typeName);
            // A registered tap matches when its target is of the type, it calls the named method
            // and its argument agrees. The argument is compared as invariant text, so a registered
            // 2 matches "2" and 0.5f matches "0.5". A tap with no argument matches only a press
            // with none typed.
            List<Scenes.Tap> taps = Scenes.Taps.Where(t => type.IsInstanceOfType(t.target) && t.method == methodName
                && (t.arg == null ? arg == null : System.Convert.ToString(t.arg, Inv) == arg)).ToList();
            if (taps.Count > 0)
            {
                // The first matching tap a player could touch is used. When none can be touched,
                // nothing is invoked and the first match's reason is reported, so the press fails
                // the way a real touch would.
                Scenes.Tap tap = taps.FirstOrDefault(t => Refusal(t) == null);
                if (tap == null) return "can't tap " + taps[0].button.name + ": " + Refusal(taps[0]) + "\n";
                // Fires the button's onClick as a tap would. A TargetInvocationException goes to
                // Host.Error and the command returns empty text, so the script carries on.
                try { tap.button.onClick.Invoke(); }
                catch (TargetInvocationException e) { Host.Error(e); return ""; }
                Host.Frame();
                return "";
            }
            // No button calls this method, so it is called directly on a scene component of the
            // type. Inactive objects are searched too, but active ones are sorted first. OrderBy
            // is stable, so among equals the hierarchy order decides.
            Component c = Host.Roots().SelectMany(r => r.GetComponentsInChildren<Component>(true))
                .Where(type.IsInstanceOfType).OrderBy(x => x.gameObject.activeInHierarchy ? 0 : 1).FirstOrDefault()
                ?? throw new ArgumentException("no " + typeName + " in the scene");
            // The overload is picked only by parameter count: none when no argument was typed, one
            // otherwise. The first public instance method with that name and count wins.
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == (arg == null ? 0 : 1))
                ?? throw new ArgumentException("no method " + target);
            // The single typed argument is converted to the chosen method's parameter type by
            // Convert below.
            object[] args = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
            object r;
            try { r = m.Invoke(c, args); }
            catch (TargetInvocationException e) { Host.Error(e); return ""; }
            // Invoking a method that returns IEnumerator only creates the enumerator. It runs as a
            // coroutine only if started on the component, and that needs the component to be a
            // MonoBehaviour.
            if (r is System.Collections.IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
            Host.Frame();
            return "";
        }

        // Why a player can't tap the button: it or a parent is not shown, it is not interactable, its image takes no touch, or an image covers it.
        static string Refusal(Scenes.Tap t)
        {
            GameObject g = t.button.gameObject;
            if (!g.activeInHierarchy) return "not shown";
            if (!t.button.interactable) return "not interactable";
            // && binds tighter than ||, so either a Graphic or a Spine SkeletonGraphic on the
            // button's own object with raycastTarget off counts as greyed out. The checks run in
            // order and only the first failure is reported.
            if (g.GetComponent<Graphic>() is Graphic i && !i.raycastTarget || g.GetComponent<Spine.Unity.SkeletonGraphic>() is Spine.Unity.SkeletonGraphic s && !s.raycastTarget)
                return "greyed out";
            // The cover is the object registered with the tap that blocks it while active in the
            // hierarchy.
            if (t.cover != null && t.cover.activeInHierarchy) return "covered by " + t.cover.name;
            return null;
        }

        /// <summary>
        /// Numbers are parsed with the invariant culture, and bool.Parse takes "true" or "false" in
        /// any case. Any other parameter type is looked up as a scene object by name, inactive ones
        /// included, and the first match wins. For a component type, the component is taken from
        /// that object, which may come back null.
        /// </summary>
        static object Convert(string arg, Type t)
        {
            if (t == typeof(int)) return int.Parse(arg, Inv);
            if (t == typeof(float)) return float.Parse(arg, Inv);
            if (t == typeof(bool)) return bool.Parse(arg);
            if (t == typeof(string)) return arg;
            GameObject g = Host.Roots().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(x => x.gameObject).FirstOrDefault(x => x.name == arg)
                ?? throw new ArgumentException("no object " + arg);
            return t == typeof(GameObject) ? g : (object)g.GetComponent(t);
        }

        // One finger: down at (x0, y0), moved to (x1, y1) over a few frames, up.
        // The event system's part: the finger goes to the active pointer handlers, and a drag scrolls the active scroll views.
        public static void Drag(float x0, float y0, float x1, float y1)
        {
            // The finger moves in ten equal steps. For example, dragging from (0, 0) to (100, 50)
            // moves (10, 5) per step. Step i sits at start + step * i, so step 10 lands on (x1,
            // y1) up to float rounding.
            const int steps = 10;
            Vector2 step = new Vector2(x1 - x0, y1 - y0) / steps;
            // The touch state is set before each frame, so code that polls touches sees Began,
            // then Moved with deltaPosition of one step, then Ended.
            Input.SetTouches(new Touch { phase = TouchPhase.Began, position = new Vector2(x0, y0) });
            // Pointer-down goes to every active handler, not only to one under the finger, because
            // no raycast is made.
            foreach (IPointerDownHandler h in Active<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData(EventSystem.current) { position = new Vector2(x0, y0) });
            Host.Frame();
            for (int i = 1; i <= steps; i++)
            {
                Vector2 p = new Vector2(x0, y0) + step * i;
                Input.SetTouches(new Touch { phase = TouchPhase.Moved, position = p, deltaPosition = step });
                // Each enabled ScrollRect with content is moved directly by the step on its
                // enabled axes, and onValueChanged is raised with the new anchored position. There
                // is no inertia, elasticity or clamping to bounds.
                foreach (ScrollRect s in Active<ScrollRect>().Where(s => s.enabled && s.content != null))
                {
                    s.content.anchoredPosition += new Vector2(s.horizontal ? step.x : 0, s.vertical ? step.y : 0);
                    s.onValueChanged.Invoke(s.content.anchoredPosition);
                }
                Host.Frame();
            }
            Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(x1, y1) });
            foreach (IPointerUpHandler h in Active<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData(EventSystem.current) { position = new Vector2(x1, y1) });
            Host.Frame();
        }

        /// <summary>
        /// GetComponentsInChildren without includeInactive, so only components on active objects
        /// under the roots are returned.
        /// </summary>
        static List<T> Active<T>() => Host.Roots().SelectMany(r => r.GetComponentsInChildren<T>()).ToList();

        /// <summary>
        /// Lists only the direct children of each active root canvas whose names end in "Panel" and
        /// that are active. Panels nested deeper are not listed.
        /// </summary>
        public static IEnumerable<string> ActivePanels() =>
            Canvases().SelectMany(c => c.transform.Cast<Transform>()).Where(t => t.gameObject.activeInHierarchy && t.name.EndsWith("Panel")).Select(t => t.name);

        /// <summary>
        /// Only Canvas components on root objects count. This includes the game's world canvas as
        /// well as the UI canvas.
        /// </summary>
        static IEnumerable<Canvas> Canvases() => Host.Roots().Select(r => r.GetComponent<Canvas>()).Where(c => c != null && c.gameObject.activeInHierarchy);

        // What the screen shows: the active panels and objects under the canvases, with their texts and fill amounts.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (Canvas c in Canvases())
                foreach (Transform t in c.transform) Print(t, 0, sb);
            return sb.ToString();
        }

        /// <summary>
        /// Children are printed first into their own buffer, so the object knows whether anything
        /// below it is worth showing before writing its own line. Indent is two spaces per depth.
        /// </summary>
        static void Print(Transform t, int depth, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var sub = new StringBuilder();
            foreach (Transform child in t) Print(child, depth + 1, sub);
            string what = "";
            Text text = t.GetComponent<Text>();
            Image img = t.GetComponent<Image>();
            // Non-empty text wins and is quoted with newlines flattened. Otherwise a filled image
            // shows its fill, so 0.5 prints "fill 0.50". Otherwise the sprite's name is shown in
            // brackets, or the texture size when the name is empty.
            if (text != null && text.text.Length > 0) what = " \"" + text.text.Replace("\n", " ") + "\"";
            else if (img != null && img.type == Image.Type.Filled) what = " fill " + img.fillAmount.ToString("0.00", Inv);
            else if (img != null && img.sprite != null)
                what = " [" + (string.IsNullOrEmpty(img.sprite.name) ? "image " + img.sprite.texture?.width + "x" + img.sprite.texture?.height : img.sprite.name) + "]";
            // An object with nothing to show and no shown descendants is dropped. The exception is
            // a top-level object named "...Panel", which always prints, so an open panel appears
            // even when empty.
            if (what.Length == 0 && sub.Length == 0 && (depth > 0 || !t.name.EndsWith("Panel"))) return;
            sb.Append(new string(' ', depth * 2)).Append(t.name).Append(what).Append('\n').Append(sub);
        }
    }
}
