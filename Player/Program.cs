namespace QuaroRio.Player
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using QuaroRio.Application;
    using UnityEngine;
    using Label = UnityEngine.UI.Text;

    public static class Program
    {
        public static int Main()
        {
            var session = new Session();
            Console.WriteLine(session.Execute("show"));
            string line;
            while (!session.Done && (line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                var output = session.Execute(line);
                if (output.Length > 0)
                {
                    Console.WriteLine(output);
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// The host's side of a game session: the scene, the frame loop at a fixed step and the
    /// player's hands. Execute takes one command and answers what changed on screen.
    /// </summary>
    public sealed class Session
    {
        public const float Frame = 1f / 60;
        private static readonly Vector3 Centre = new Vector3(540, 960, 0);

        public Controller Controller { get; }
        public bool Done { get; private set; }

        public Session()
        {
            Engine.Reset();
            Controller = Scene.Build();
            Engine.Step(Frame);
        }

        public string Execute(string line)
        {
            var words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            var argument = words.Length > 1 ? words[1].Trim() : string.Empty;
            var before = new Snapshot(Controller);
            try
            {
                switch (words[0])
                {
                    case "wait":
                        if (!Number(argument, out var seconds) || seconds < 0)
                        {
                            return "bad number: " + argument;
                        }
                        Run((int)System.Math.Round(seconds / Frame));
                        break;

                    case "drag":
                        if (!Number(argument, out var dx))
                        {
                            return "bad number: " + argument;
                        }
                        Drag(dx);
                        break;

                    case "click":
                        if (argument.Length == 0)
                        {
                            return "usage: click NAME";
                        }
                        var target = Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && Snapshot.Key(o) == argument);
                        if (target == null)
                        {
                            return argument + " is not on screen";
                        }
                        Engine.Click(target);
                        Run(1);
                        break;

                    case "show":
                        return before.ToString();

                    case "quit":
                        Done = true;
                        return string.Empty;

                    default:
                        return "unknown command: " + words[0] + " (wait SECONDS, drag DX, click NAME, show, quit)";
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return "error: " + e.GetType().Name + ": " + e.Message;
            }
            return new Snapshot(Controller).Since(before);
        }

        private static bool Number(string text, out float value)
        {
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        private static void Run(int frames)
        {
            for (var i = 0; i < frames; i++)
            {
                Engine.Step(Frame);
            }
        }

        // Press at the centre, move by dx a few pixels a frame, release.
        private static void Drag(float dx)
        {
            var steps = System.Math.Max(1, (int)System.Math.Ceiling(System.Math.Abs(dx) / 8));
            Engine.SetMouse(Centre, true);
            Run(1);
            for (var i = 1; i <= steps; i++)
            {
                Engine.SetMouse(Centre + new Vector3(dx * i / steps, 0, 0), true);
                Run(1);
            }
            Engine.SetMouse(Centre + new Vector3(dx, 0, 0), false);
            Run(1);
        }
    }

    /// <summary>
    /// What the player sees at one moment: the state, the counters, the open screens and popups,
    /// the buttons and every text of the active UI objects.
    /// </summary>
    public sealed class Snapshot
    {
        private readonly List<(string name, string value)> lines = new List<(string, string)>();
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        private readonly List<string> buttons = new List<string>();
        private readonly string ball;
        private readonly string below = string.Empty;

        public Snapshot(Controller controller)
        {
            var counter = controller.counter.values;
            lines.Add(("state", controller.state.ToString()));
            lines.Add(("score", counter.score.current.ToString()));
            lines.Add(("best", counter.score.best.ToString()));
            lines.Add(("level", (counter.level + 1).ToString()));
            lines.Add(("progress", counter.levelProgress.progress + "/" + counter.levelProgress.max));
            lines.Add(("coins", counter.currency.ToString()));
            var open = new List<string>();
            foreach (var go in Engine.Objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                var node = go.GetComponent<Node>();
                if ((node is QuaroRio.Screens.Screen || node is QuaroRio.Popups.Popup) && node.states.create)
                {
                    open.Add(go.name);
                }
                var button = go.GetComponent<QuaroRio.Entities.Button>();
                if (button != null)
                {
                    buttons.Add(Key(go) + (button.IsInteractable() ? "" : "(off)"));
                }
                var text = go.GetComponent<Label>()?.text ?? go.GetComponent<TMPro.TMP_Text>()?.text;
                if (!string.IsNullOrEmpty(text))
                {
                    texts[Key(go)] = text;
                }
            }
            lines.Add(("screens", string.Join(" ", open)));
            var character = controller.character;
            ball = character.gameObject.activeInHierarchy
                ? string.Format(CultureInfo.InvariantCulture, "ball y {0:0.0}{1}, tower turned {2:0} degrees", character.transform.position.y, character.IsBoost() ? " (boost)" : "", controller.environment.parent.transform.localEulerAngles.y)
                : "no ball";
            if (character.gameObject.activeInHierarchy)
            {
                below = Below(controller);
            }
        }

        /// <summary>
        /// The tower as the player sees it: the next plate under the ball, slot by slot in the order
        /// they come under the ball when the tower is dragged right by 30 pixels at a time (N normal,
        /// F fail, X finish, '.' a gap).
        /// </summary>
        private static string Below(Controller controller)
        {
            var tower = controller.environment.parent.transform;
            var position = controller.character.transform.position;
            var bottom = position.y - HostPhysics.Radius * controller.character.transform.lossyScale.y;
            var plates = tower.Cast<Transform>()
                .Where(plate => plate.gameObject.activeInHierarchy && plate.position.y <= bottom + 0.01f)
                .OrderByDescending(plate => plate.position.y);
            foreach (var plate in plates)
            {
                var slots = Enumerable.Range(0, 12).Select(k =>
                {
                    var arch = HostPhysics.ArchAt(plate, tower.position + Quaternion.Euler(0, k * HostPhysics.Sector, 0) * (position - tower.position));
                    return arch == null ? "." : arch.CompareTag("Fail") ? "F" : arch.CompareTag("Finish") ? "X" : "N";
                }).ToArray();
                if (slots.Any(slot => slot != "."))
                {
                    return string.Format(CultureInfo.InvariantCulture, "next plate y {0:0.0}, under the ball after drag 0, 30, 60 ... 330: {1}", plate.position.y, string.Join(" ", slots));
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The name the player uses for an object: its own, or inside a copy of a prefab (a store
        /// row) the copy's name with its place among its siblings, e.g. "reference.store.row#2/tile1".
        /// </summary>
        public static string Key(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                if (t.name.EndsWith("(Clone)") && t.parent != null)
                {
                    var place = 1;
                    foreach (Transform sibling in t.parent)
                    {
                        if (sibling == t)
                        {
                            break;
                        }
                        place++;
                    }
                    var copy = t.name.Substring(0, t.name.Length - 7) + "#" + place;
                    return t == go.transform ? copy : copy + "/" + go.name;
                }
            }
            return go.name;
        }

        public override string ToString()
        {
            var result = new StringBuilder();
            result.AppendLine(string.Join("  ", lines.Select(l => l.name + " " + l.value)));
            result.AppendLine(ball);
            if (below.Length > 0)
            {
                result.AppendLine(below);
            }
            result.AppendLine("buttons: " + string.Join(" ", buttons));
            result.Append("texts:");
            foreach (var pair in texts)
            {
                result.Append("\n  " + pair.Key + ": " + pair.Value);
            }
            return result.ToString();
        }

        // The changes since an earlier snapshot, one a line.
        public string Since(Snapshot before)
        {
            var result = new List<string>();
            for (var i = 0; i < lines.Count; i++)
            {
                if (lines[i].value != before.lines[i].value)
                {
                    result.Add(lines[i].name + " " + before.lines[i].value + " -> " + lines[i].value);
                }
            }
            foreach (var pair in texts)
            {
                if (!before.texts.TryGetValue(pair.Key, out var old) || old != pair.Value)
                {
                    result.Add("  " + pair.Key + ": " + pair.Value);
                }
            }
            foreach (var key in before.texts.Keys.Where(k => !texts.ContainsKey(k)))
            {
                result.Add("  " + key + ": (gone)");
            }
            return string.Join("\n", result);
        }
    }
}
