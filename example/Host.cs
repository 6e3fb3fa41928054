/*
 * Turns typed text lines into game input, one frame at a time. Start registers the scenes, builds
 * the persistent objects, runs EngineHost's initializers for the assembly holding C_View, loads
 * "menu" and steps two frames. Run then hands each line to Command until input ends or a quit is
 * requested. Every action ends by advancing frames through Frames, so its effects show before the
 * next line is read. Targets are either screen x,y or a GameObject name, which is projected
 * through the main camera.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    // The host's part of the player: it starts the game, runs frames of 1/30 s and turns typed commands into input.
    public class Host
    {
        /// <summary>
        /// "wait 1" becomes Math.Round(1 / Step) = 30 frames, and "wait 0.5" becomes 15.
        /// </summary>
        const float Step = 1f / 30;

        public void Start()
        {
            Application.bundleIdentifier = "org.example.picturepuzzle";
            SceneBuilder.Register();
            EngineHost.Build(SceneBuilder.MakePersistent);
            EngineHost.RunInitializers(typeof(C_View).Assembly);
            SceneManager.LoadScene("menu");
            // Runs two frames so the requested menu scene is stepped before the first command is
            // read.
            Frames(2);
        }

        public void Run(TextReader input)
        {
            string line;
            // The loop stops at end of input or once a quit is requested. Blank lines are skipped,
            // and each line is trimmed before Command sees it.
            while (!EngineHost.QuitRequested && (line = input.ReadLine()) != null)
                if (line.Trim().Length > 0) Command(line.Trim());
            // Runs whether the loop ended by quitting or by end of input.
            PlayerPrefs.Save();
        }

        public void Command(string line)
        {
            Console.WriteLine("> " + line);
            // Splits into at most two parts, so a name containing spaces stays whole as the
            // argument.
            string[] words = line.Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                case "down":
                case "move":
                case "up":
                    // On an unresolved target, Locate has already printed a message and yields
                    // null, so the command does nothing.
                    if (!(Locate(arg) is Vector3 pos)) break;
                    // "up" presses again only while button 0 is held, so it first moves the held
                    // pointer there. An "up" with nothing held only releases.
                    if (words[0] != "up" || Input.GetMouseButton(0)) Pointer(pos, true);
                    // "tap" and "up" release at the same point, so a tap costs two frames: press,
                    // then release.
                    if (words[0] == "tap" || words[0] == "up") Pointer(pos, false);
                    break;
                case "click": Click(arg); break;
                case "key":
                    // Matches KeyCode names regardless of case, so "escape" gives KeyCode.Escape.
                    // One frame then runs so Update handlers such as KeyListener see the key.
                    if (Enum.TryParse(arg, true, out KeyCode key)) { Input.PressKey(key); Frames(1); }
                    else Console.WriteLine("Unknown key " + arg);
                    break;
                // A value that isn't a number makes float.Parse throw out of Command.
                case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Step)); break;
                case "show": Show(); break;
                default: Console.WriteLine("Commands: tap|down|move|up T, click NAME, key KEY, wait SECONDS, show"); break;
            }
        }

        static void Frames(int count)
        {
            // Ends early once a quit is requested, so a long wait stops with the game.
            for (int i = 0; i < count && !EngineHost.QuitRequested; i++) EngineHost.Frame(Step);
        }

        /// <summary>
        /// Returns the first exact name match, searching the roots in order. A later object with
        /// the same name is never found.
        /// </summary>
        static GameObject Find(string name) => EngineHost.Roots.SelectMany(r => r.GetComponentsInChildren<Transform>())
            .Select(t => t.gameObject).FirstOrDefault(g => g.name == name);

        static Vector3? Locate(string target)
        {
            // Two comma-separated invariant-culture numbers, such as "100,200", are taken as
            // screen pixels. Anything else is looked up as a name.
            string[] xy = target.Split(',');
            if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                return new Vector3(x, y, 0);
            // Without a main camera a name can't be turned into a position, so only x,y targets
            // work.
            if (Find(target) is GameObject go && Camera.main != null)
            {
                Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                return new Vector3(p.x, p.y, 0);
            }
            Console.WriteLine("Nothing named " + target);
            return null;
        }

        static void Pointer(Vector3 pos, bool held)
        {
            // One frame after each pointer change lets scripts poll the new state.
            Input.SetPointer(pos, held);
            Frames(1);
        }

        static void Click(string name)
        {
            GameObject go = Find(name);
            if (go == null) { Console.WriteLine("Nothing named " + name); return; }
            // Walks up to the root. Any disabled GraphicRaycaster on the way, such as the quit
            // canvas's while its menu is closed, blocks the click.
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.GetComponent<GraphicRaycaster>() is GraphicRaycaster r && !r.enabled) { Console.WriteLine(name + " takes no clicks"); return; }
            // The event position is the object's screen point, or zero when there is no main
            // camera.
            var data = new PointerEventData(EventSystem.current) { position = Camera.main != null ? Camera.main.WorldToScreenPoint(go.transform.position) : Vector3.zero };
            // Handlers run only on the object's own enabled components, in component order. An
            // exception is logged, and the remaining components still run.
            foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => b.enabled))
            {
                try
                {
                    (b as IPointerDownHandler)?.OnPointerDown(data);
                    (b as IPointerClickHandler)?.OnPointerClick(data);
                    // Buttons fire onClick directly, and a Toggle's state is inverted.
                    if (b is Button button) button.onClick.Invoke();
                    if (b is Toggle toggle) toggle.isOn = !toggle.isOn;
                }
                catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); }
            }
            Frames(1);
        }

        public static void Show()
        {
            foreach (GameObject root in EngineHost.Roots) Show(root.transform, "");
        }

        static void Show(Transform t, string indent)
        {
            GameObject go = t.gameObject;
            // An inactive object is left out together with its whole subtree.
            if (!go.activeInHierarchy) return;
            var s = new StringBuilder(indent + go.name);
            if (go.tag != "Untagged") s.Append(" #" + go.tag);
            // Prints world position, so a UI child at local (560, 300) under a 1/360 root prints
            // about (1.56, 0.83).
            s.Append(" at " + (Vector2)t.position);
            if (go.GetComponent<SpriteRenderer>() is SpriteRenderer sr && sr.enabled) Look(s, sr.sprite, sr.color);
            if (go.GetComponent<Image>() is Image img && img.enabled) Look(s, img.sprite, img.color);
            // GUITexture is shown by alpha only, as on the view's fader.
            if (go.GetComponent<GUITexture>() is GUITexture gt) s.Append($" alpha {gt.color.a:0.00}");
            if (go.GetComponent<Text>() is Text text) s.Append(" text \"" + text.text + "\"");
            if (go.GetComponent<Toggle>() is Toggle toggle) s.Append(toggle.isOn ? " on" : " off");
            // Only a disabled collider is noted, such as menu buttons while the quit menu is open.
            if (go.GetComponent<BoxCollider>() is BoxCollider box && !box.enabled) s.Append(" collider off");
            // Muted sources that are playing are still listed, marked "(muted)".
            foreach (AudioSource a in go.GetComponents<AudioSource>().Where(a => a.isPlaying))
                s.Append(" playing " + a.clip.name + (a.mute ? " (muted)" : ""));
            Console.WriteLine(s);
            // Children are indented two more spaces per level.
            foreach (Transform c in t) Show(c, indent + "  ");
        }

        static void Look(StringBuilder s, Sprite sprite, Color color)
        {
            // Prints the sprite name only when a sprite is set, then alpha always with two
            // decimals, such as "alpha 1.00".
            if (sprite != null) s.Append(" sprite " + sprite.name);
            s.Append($" alpha {color.a:0.00}");
        }
    }
}
