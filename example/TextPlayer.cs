/*
 * Turns one line of text into frames of Player and reports what the frames changed. Start must run
 * first, on the data folder; then Run or Do carry out one action at a time. A tap is a press frame
 * and a release frame. A drag presses, moves the pointer in DragSteps equal frames, then releases.
 * After every valid action one idle frame runs, new Player.log lines go to the log writer, and
 * Print writes the level, the sounds added by the action (grouped), and each visible object as a
 * path. The mouse field keeps its value from one action to the next, so a key is sent where the
 * last tap or drag ended.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Example
{
    // Plays the user through text: one action a line, then the level and what is on screen.
    public sealed class TextPlayer
    {
        /// <summary>
        /// A drag covers its distance in these steps: "drag X -60 0" moves the pointer by -12 on
        /// each of five frames.
        /// </summary>
        const int DragSteps = 5;
        readonly TextWriter output, log;
        /// <summary>
        /// The last pointer position. A failed Point leaves it unchanged, because Point first
        /// copies it into its out value.
        /// </summary>
        Vector3 mouse;

        public TextPlayer(TextWriter output, TextWriter log)
        {
            this.output = output;
            this.log = log;
        }

        // A new run on the data folder: level 0, one frame, its screen.
        public void Start(string dataPath)
        {
            // Reset has to run before the levels are registered and level 0 is loaded. Print(0)
            // reports every sound since the reset.
            Player.Reset(dataPath);
            Levels.Register();
            Player.LoadLevel(0);
            Idle(1);
            Print(0);
        }

        public void Run(TextReader input)
        {
            string line;
            // Reading stops at the end of input or once the program has quit. Blank lines are
            // skipped.
            while (!Player.hasQuit && (line = input.ReadLine()) != null)
                if (line.Trim().Length > 0) Do(line);
        }

        public void Do(string action)
        {
            // Counts taken before the action, so that only the sounds and log lines it adds are
            // reported.
            int sounds = Player.sounds.Count, logged = Player.log.Count;
            // Splitting into at most two parts keeps spaces in what is typed: "type a b" types "a
            // b".
            string[] words = action.Trim().Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                    // A bad target returns early: only the error is printed, and no frame runs.
                    if (!Point(rest, out mouse)) return;
                    Frame(true);
                    Frame(false);
                    break;
                case "drag":
                    string[] parts = rest.Split(' ');
                    // Exactly three parts are needed: the object, dx and dy. Point is checked
                    // last, so the pointer moves only when both numbers parse.
                    if (parts.Length != 3 || !Number(parts[1], out float dx) || !Number(parts[2], out float dy) || !Point(parts[0], out mouse)) return;
                    Vector3 from = mouse, by = new Vector3(dx, dy, 0);
                    Frame(true);
                    for (int k = 1; k <= DragSteps; k++)
                    {
                        // Traced: from (160,240) by (-60,0), step 1 is at 148 and step 5 reaches
                        // 100, the exact end.
                        mouse = from + by * ((float)k / DragSteps);
                        Frame(true);
                    }
                    Frame(false);
                    break;
                case "type":
                    if (!Player.Type(rest)) output.WriteLine("no keyboard is open");
                    break;
                case "wait":
                    if (!Number(rest, out float seconds)) return;
                    // One is taken off because the Idle(1) after the switch adds the last frame. A
                    // wait shorter than half a frame gives -1 here, and the loop then runs no
                    // frames.
                    Idle((int)Math.Round(seconds / Player.FrameTime) - 1);
                    break;
                case "key":
                    if (rest != "escape") { output.WriteLine("unknown key: " + rest); return; }
                    // The key is held for one frame only, with the button up, at the last pointer
                    // position.
                    Player.Frame(mouse, false, KeyCode.Escape);
                    break;
                default:
                    output.WriteLine("unknown action: " + action);
                    return;
            }
            // Each action is followed by one more released frame before the screen is read.
            Idle(1);
            foreach (string line in Player.log.Skip(logged)) log.WriteLine(line);
            Print(sounds);
        }

        void Frame(bool held)
        {
            // After a quit, no more frames run.
            if (!Player.hasQuit) Player.Frame(mouse, held);
        }

        void Idle(int frames)
        {
            for (int i = 0; i < frames; i++) Frame(false);
        }

        bool Number(string text, out float number)
        {
            // Invariant culture, so "0.5" parses the same whatever the machine's locale.
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return true;
            output.WriteLine("not a number: " + text);
            return false;
        }

        // The point on screen of an object: a GUITexture's rect centre, else where its position falls.
        bool Point(string name, out Vector3 point)
        {
            // The centre of the GUITexture's screen rect is used, or the camera projection of the
            // position with z set to 0. For example, a rect at x 10 with width 20 gives x 20.
            point = mouse;
            GameObject go = Find(name);
            if (go == null) { output.WriteLine("no object " + name); return false; }
            if (go.GetComponent<GUITexture>() is GUITexture g)
            {
                Rect r = g.GetScreenRect();
                point = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
            }
            else
            {
                Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
                point = new Vector3(p.x, p.y, 0);
            }
            return true;
        }

        // An object of the level by name, or by a path such as List/3; active ones first.
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            // The first name is matched among all objects of the level; active ones sort first,
            // since false orders before true. Each later name is looked up only among the direct
            // children of the previous match. The result is null as soon as any part is missing.
            var found = Player.Objects().Where(o => o.name == names[0]).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
            foreach (string name in names.Skip(1))
            {
                if (found == null) return null;
                found = Enumerable.Range(0, found.transform.childCount).Select(i => found.transform.GetChild(i).gameObject)
                    .Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
            }
            return found;
        }

        void Print(int soundsBefore)
        {
            // After a quit, only "quit" is printed.
            if (Player.hasQuit) { output.WriteLine("quit"); return; }
            output.WriteLine("level " + Player.loadedLevel + " " + Player.loadedLevelName);
            // Repeats are grouped: two clicks in one action print "sound click x2".
            foreach (var played in Player.sounds.Skip(soundsBefore).GroupBy(s => s))
                output.WriteLine("  sound " + played.Key + (played.Count() > 1 ? " x" + played.Count() : ""));
            Camera camera = Camera.main;
            foreach (var go in Player.Objects().Where(o => o.activeInHierarchy))
            {
                string path = Path(go);
                // GUI textures and texts are printed without a position, whether they are on
                // screen or not.
                if (go.GetComponent<GUITexture>() is GUITexture g && g.enabled && g.texture != null)
                    output.WriteLine("  " + path + " [" + g.texture.name + "]");
                if (go.GetComponent<GUIText>() is GUIText t && t.enabled && t.text != null)
                    output.WriteLine("  " + path + " \"" + Escape(t.text) + "\"");
                Renderer r = go.renderer;
                // This reads as (a renderer that exists and is disabled) or off screen. A 3D
                // object is then skipped. A TextMesh prints its text; anything else prints its
                // main texture.
                if (r != null && !r.enabled || !OnScreen(camera, go, out string at)) continue;
                if (go.GetComponent<TextMesh>() is TextMesh m)
                {
                    if (m.text != null) output.WriteLine("  " + path + " \"" + Escape(m.text) + "\" " + at);
                }
                else if (r != null && r.material.mainTexture != null)
                    output.WriteLine("  " + path + " [" + r.material.mainTexture.name + "] " + at);
            }
        }

        static bool OnScreen(Camera camera, GameObject go, out string at)
        {
            at = "";
            // With no camera nothing counts as on screen, and the position text stays empty.
            if (camera == null) return false;
            Vector3 p = camera.WorldToScreenPoint(go.transform.position);
            // Coordinates are rounded: 159.6 prints as 160. The bounds are inclusive, from 0 to
            // Screen.width and Screen.height.
            at = "@" + Math.Round(p.x) + "," + Math.Round(p.y);
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        /// <summary>
        /// Keeps each entry on one line: a wrapped name prints as "abcd\nefgh\nij".
        /// </summary>
        static string Escape(string text) => text.Replace("\n", "\\n");

        /// <summary>
        /// Builds the same slash path from the root that Find accepts.
        /// </summary>
        static string Path(GameObject go) =>
            go.transform.parent == null ? go.name : Path(go.transform.parent.gameObject) + "/" + go.name;
    }
}
