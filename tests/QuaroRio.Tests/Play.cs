using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using QuaroRio.Application;
using QuaroRio.Player;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuaroRio.Tests
{
    /// <summary>
    /// One game on its own data folder, driven as the Player drives it: the engine's frame loop,
    /// the pointer and clicks on UI objects by name. Restart() is a new launch on the same data.
    /// </summary>
    public sealed class Play : IDisposable
    {
        public readonly string Data = Directory.CreateTempSubdirectory("quarorio-test-").FullName;
        public Session Session { get; private set; }
        public Controller C => Session.Controller;
        private float pointer = 540;
        private readonly StringWriter log = new StringWriter();
        private readonly TextWriter error = Console.Error;

        /// <param name="prefs">the saved values of an earlier play, e.g. ("values.level", 3)</param>
        public Play(params (string key, int value)[] prefs)
        {
            // Debug.Log writes here: a logged exception is a fault the player would meet.
            Console.SetError(log);
            if (prefs.Length > 0)
            {
                var ints = string.Join(",", prefs.Select(p => "\"" + p.key + "\":" + p.value));
                File.WriteAllText(Path.Combine(Data, "playerprefs.json"), "{\"ints\":{" + ints + "}}");
            }
            Restart();
        }

        public void Restart()
        {
            System.Environment.SetEnvironmentVariable("QUARORIO_DATA", Data);
            Session = new Session();
        }

        public void Wait(float seconds) => Session.Execute(FormattableString.Invariant($"wait {seconds}"));

        /// <summary>Clicks an object on screen; an exception in its handlers fails the test.</summary>
        public void Click(string name)
        {
            var before = log.ToString().Length;
            var answer = Session.Execute("click " + name);
            Assert.False(answer.StartsWith("error") || answer.EndsWith("not on screen"), name + ": " + answer);
            var logged = Regex.Match(log.ToString().Substring(before), @"\S+Exception: .*");
            Assert.False(logged.Success, name + ": " + logged.Value);
        }

        /// <summary>The text an active UI object shows, or null when it is not on screen.</summary>
        public string Text(string name)
        {
            var go = Find(name);
            return go == null ? null : go.GetComponent<UnityEngine.UI.Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>()?.text;
        }

        /// <summary>What the game logged (Debug.Log) since it started.</summary>
        public string Log => log.ToString();

        public bool Shown(string name) => Find(name) != null;

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && Snapshot.Key(o) == name);

        /// <summary>Opens the store and closes the announcements of songs that are free by now.</summary>
        public void OpenStore()
        {
            Click("menu.store");
            Wait(1);
            while (C.popups.unlock.index.states.create)
            {
                Wait(1);
                Click("unlock.item.close");
                Wait(1);
            }
        }

        /// <summary>The store row of a song, by its title.</summary>
        public string Song(string title)
        {
            var label = Engine.Objects.First(o => o.activeInHierarchy && o.name == "tile1.song.title" && Text(Snapshot.Key(o)) == title);
            return Snapshot.Key(label.transform.parent.parent.parent.gameObject);
        }

        public int Stored(string key) => Storage.GetInt(key);

        /// <summary>What lies under the ball on the plate below it after turning the ball's side of the
        /// tower by the angle: '.' gap, 'N', 'F', 'X'; null when no plate is below.</summary>
        public char? Under(float angle = 0) => Kind(NextPlate(), angle);

        private char? Kind(Transform plate, float angle)
        {
            if (plate == null)
            {
                return null;
            }
            var tower = C.environment.parent.transform.position;
            var arch = HostPhysics.ArchAt(plate, tower + Quaternion.Euler(0, angle, 0) * (C.character.transform.position - tower));
            return arch == null ? '.' : arch.CompareTag("Fail") ? 'F' : arch.CompareTag("Finish") ? 'X' : 'N';
        }

        public Transform NextPlate()
        {
            var bottom = C.character.transform.position.y - HostPhysics.Radius * C.character.transform.lossyScale.y;
            return C.environment.parent.transform.Cast<Transform>()
                .Where(p => p.gameObject.activeInHierarchy && p.position.y <= bottom + 0.01f && p.GetComponentsInChildren<QuaroRio.Application.Entities.Arch>().Any())
                .OrderByDescending(p => p.position.y).FirstOrDefault();
        }

        /// <summary>
        /// Plays like a player with a finger on the screen: each frame the pointer moves a few
        /// pixels so that the part of the next plate that want() names comes under the ball, until
        /// done() or the time is up. Returns done().
        /// </summary>
        public bool Steer(Func<char> want, Func<bool> done, float seconds = 20)
        {
            for (var frame = 0; frame < seconds / Session.Frame && !done(); frame++)
            {
                // Every 5 degrees around, what would come under the ball; the aim is the nearest
                // spot of the wanted kind that lies well inside its part (plates may swing).
                var target = want();
                var plate = C.state == Controller.State.GAME ? NextPlate() : null;
                var kinds = Enumerable.Range(0, 72).Select(i => Kind(plate, i * 5 - 180)).ToArray();
                var best = float.NaN;
                var score = float.MinValue;
                for (var i = 0; i < 72; i++)
                {
                    var margin = 0;
                    while (margin < 5 && kinds[(i + margin + 1) % 72] == target && kinds[(i + 71 - margin) % 72] == target)
                    {
                        margin++;
                    }
                    var angle = i * 5 - 180;
                    if (kinds[i] == target && margin > 0 && margin - System.Math.Abs(angle) / 60f > score)
                    {
                        (best, score) = (angle, margin - System.Math.Abs(angle) / 60f);
                    }
                }
                // Crossing a fail part only while the ball goes up, unless it is over one already.
                var crosses = !float.IsNaN(best) && Enumerable.Range(1, (int)System.Math.Abs(best) / 5).Any(k => kinds[(108 + System.Math.Sign(best) * k) % 72] == 'F');
                var falling = C.character.GetComponent<Rigidbody>().velocity.y < 0 && kinds[36] != 'F';
                var down = !float.IsNaN(best) && best != 0 && !(crosses && falling && target != 'F');
                if (down)
                {
                    pointer += System.Math.Clamp(best, -9, 9);
                }
                Engine.SetMouse(new Vector3(pointer, 960, 0), down);
                Engine.Step(Session.Frame);
            }
            Engine.SetMouse(new Vector3(pointer, 960, 0), false);
            Engine.Step(Session.Frame);
            return done();
        }

        /// <summary>Drops through the gaps, then lands on a fail part, until the run is lost.</summary>
        public bool Lose() => Steer(() => NextPlate()?.GetComponentsInChildren<QuaroRio.Application.Entities.Arch>().Any(a => a.CompareTag("Fail")) == true ? 'F' : '.', () => C.state != Controller.State.GAME, 40);

        /// <summary>
        /// Steps frame by frame, giving background work (a file being read) real time too, until
        /// the condition holds; each frame runs the check too (e.g. to collect what is shown).
        /// </summary>
        public bool WaitFor(Func<bool> condition, int frames = 600)
        {
            for (var i = 0; i < frames && !condition(); i++)
            {
                Engine.Step(Session.Frame);
                System.Threading.Thread.Sleep(1);
            }
            return condition();
        }

        /// <summary>Whether the object moves (a shake) within the time.</summary>
        public bool Moves(string name, float seconds)
        {
            var t = Find(name).transform;
            var start = t.localPosition;
            for (var frame = 0; frame < seconds / Session.Frame; frame++)
            {
                Engine.Step(Session.Frame);
                if (!t.localPosition.Equals(start))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Drops through the gaps until the given number of plates are passed.</summary>
        public bool Pass(int plates, float seconds = 20)
        {
            var progress = C.counter.values.levelProgress.progress + plates;
            return Steer(() => '.', () => C.counter.values.levelProgress.progress >= progress, seconds);
        }

        public void Dispose()
        {
            // Writes what is pending to this folder before it goes, and puts back the switches
            // that the game keeps in statics for the whole process.
            Engine.Reset();
            Console.SetError(error);
            Audio.Sound.state = Audio.Sound.State.ENABLE;
            Audio.Music.state = Audio.Music.State.ENABLE;
            Platform.Ad.state = Platform.Ad.State.ENABLE;
            Platform.Ad.counters = default;
            System.Environment.SetEnvironmentVariable("QUARORIO_DATA", null);
            try
            {
                Directory.Delete(Data, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
