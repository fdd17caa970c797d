/*
 * Turns typed command lines into pointer events, contacts and frames of simulated time. Run splits
 * a line into a verb and one argument, dispatches it, then runs 0.1 s of frames so the effects
 * settle before the next line; wait, look and unknown verbs skip that extra time. Tap, Press and
 * Swipe find their targets through Find and Active, which see only objects active in the hierarchy
 * whose Behaviour, if they are one, is enabled. They call the handlers directly with empty event
 * data. Look collects the visible texts, buttons and pictures grouped by their owning screen or
 * panel, then adds the balances, the road, the music and the state machines' states.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands: they stand in for the finger and for the physics engine's contacts.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Fixed frame length; Wait steps only in whole frames of it.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Registers the scenes and loads the first one, as the player does on launch.</summary>
        public static void Start()
        {
            SceneBuilders.Register();
            SceneManager.LoadScene(0);
            // Runs exactly one frame: Wait's loop steps once when asked for FrameTime.
            Wait(FrameTime);
        }

        /// <summary>Runs one command line; false on quit.</summary>
        public static bool Run(string line)
        {
            // Splits into at most two parts, so the argument keeps its inner spaces: "tap
            // Garage/ok button" gives "tap" and "Garage/ok button".
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                // A blank line is ignored and the read loop goes on.
                return true;
            }
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "tap":
                    Tap(argument);
                    break;
                case "hold":
                    Press(argument, true);
                    break;
                case "release":
                    Press(argument, false);
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "wait":
                    // Invariant culture reads "0.5" the same in any locale; a malformed number
                    // throws out of Run.
                    Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                    return true;
                case "touch":
                    Contacts.Touch(argument);
                    break;
                case "look":
                    Console.Write(Look());
                    // Reporting runs no frames, so looking twice shows the same state.
                    return true;
                case "quit":
                    // False ends the read loop in Main.
                    return false;
                default:
                    Console.WriteLine("Unknown command: " + words[0]);
                    return true;
            }
            // With FrameTime 1/30 the loop in Wait steps at t = 0, 1/30 and 2/30, then stops at
            // 3/30: three frames.
            Wait(0.1f);
            return true;
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Wait(float seconds)
        {
            // The 0.0001 margin absorbs float drift so an exact multiple of FrameTime gets no
            // extra frame; zero or negative seconds run none.
            for (float t = 0f; t < seconds - 0.0001f; t += FrameTime)
            {
                EngineLoop.Step(FrameTime);
            }
        }

        public static void Tap(string path)
        {
            // Only an interactable button counts; a disabled one reports as missing.
            Button button = Find<Button>(path, b => b.interactable);
            if (button == null)
            {
                Console.WriteLine("No active button " + path);
                return;
            }
            // The click goes straight to the button, so nothing covering it on screen can block
            // it.
            button.OnPointerClick(new PointerEventData(null));
        }

        private static void Press(string path, bool down)
        {
            // hold needs a pointer-down handler and release a pointer-up handler, so each verb
            // finds only components that can take its event.
            MonoBehaviour target = Find<MonoBehaviour>(path, b => down ? b is IPointerDownHandler : b is IPointerUpHandler);
            if (target == null)
            {
                Console.WriteLine("No active hold button " + path);
                return;
            }
            if (down)
            {
                ((IPointerDownHandler)target).OnPointerDown(new PointerEventData(null));
            }
            else
            {
                ((IPointerUpHandler)target).OnPointerUp(new PointerEventData(null));
            }
        }

        private static void Swipe(string direction)
        {
            // With several swipe panels on screen the first one found is used.
            TPM.SwipePanelController panel = Active<TPM.SwipePanelController>().FirstOrDefault();
            if (panel == null)
            {
                Console.WriteLine("No swipe panel on screen");
                return;
            }
            // A finger moving left drags from right to left.
            float x = direction == "left" ? -300f : 300f;
            // A fixed 300-unit drag from (500, 500): "left" ends at (200, 500), any other word at
            // (800, 500).
            PointerEventData drag = new PointerEventData(null) { pressPosition = new Vector2(500f, 500f), position = new Vector2(500f + x, 500f) };
            // The same event goes through begin, drag and end in the order an event system sends
            // them.
            panel.OnBeginDrag(drag);
            panel.OnDrag(drag);
            panel.OnEndDrag(drag);
        }

        /// <summary>The active component named PATH, or Screen/name where names repeat.</summary>
        public static T Find<T>(string path, Func<T, bool> usable) where T : Component
        {
            // "Garage/okButton" matches the name okButton against the last part and Garage against
            // any ancestor; a path of three or more parts only uses its first and last.
            string[] parts = path.Split('/');
            // A panel lies over its screen, so where names repeat the one in a panel is the one reached.
            return Active<T>().Where(c => c.name == parts[parts.Length - 1] && usable(c))
                .OrderByDescending(c => Ancestors(c.transform).Any(a => a.name.IndexOf("Panel", StringComparison.Ordinal) >= 0))
                .FirstOrDefault(c => parts.Length == 1 || Ancestors(c.transform).Any(a => a.name == parts[0]));
        }

        public static IEnumerable<T> Active<T>() where T : Component
        {
            // Components that are not Behaviours, such as colliders, pass on being active alone;
            // the cast through object is needed because T is generic.
            return UnityEngine.Object.FindObjectsOfType<T>()
                .Where(c => c.gameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)(object)c).enabled));
        }

        private static IEnumerable<Transform> Ancestors(Transform t)
        {
            // Starts at the parent, so an object is never its own ancestor.
            for (t = t.parent; t != null; t = t.parent)
            {
                yield return t;
            }
        }

        /// <summary>What the player sees: the active screens and panels with their texts and buttons, the balances, the music and the states.</summary>
        public static string Look()
        {
            StringBuilder text = new StringBuilder();
            // Empty texts, images without a sprite and raw images without a texture are left out;
            // buttons are always listed.
            List<Component> ui = Active<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Cast<Component>().Concat(Active<Button>())
                .Concat(Active<Image>().Where(i => i.sprite != null)).Concat(Active<RawImage>().Where(i => i.texture != null)).ToList();
            // Elements with no owner are dropped; each group is one line.
            foreach (IGrouping<Transform, Component> panel in ui.GroupBy(Owner).Where(g => g.Key != null))
            {
                text.AppendLine(panel.Key.name + ": " + string.Join(" ", panel.Select(Show)));
            }
            GameController game = Active<GameController>().FirstOrDefault();
            // Balances print only when a game controller is active and has a player.
            if (game != null && game.game.player != null)
            {
                text.AppendLine("coins " + game.game.player.coins.value + ", grims " + game.game.player.grims.value);
            }
            // Adds nothing unless a lives panel is active.
            text.Append(LevelViews.Look());
            AudioSystem audio = Active<AudioSystem>().FirstOrDefault();
            if (audio != null)
            {
                AudioSourceController music = audio.musicAudioSourceController;
                // The clip name shows only while music plays; sound reads muted only when every
                // effects source is muted.
                text.AppendLine("music: " + (music.IsPlaying ? music.Clip.name : "none") + (music.IsMuted ? " (muted)" : "")
                    + ", sound " + (audio.sfxAudioSourceControllers.All(s => s.IsMuted) ? "muted" : "on")
                    + ", quality " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
            }
            // This line always prints, with an empty list when no machine has a state.
            text.AppendLine("states: " + string.Join(", ", Active<StateMachine>().Where(m => m.CurrentState != null)
                .Select(m => m.name + " " + m.CurrentState.GetType().Name)));
            return text.ToString();
        }

        /// <summary>A text in quotes, a button in brackets, a picture by its name in angle brackets.</summary>
        private static string Show(Component c)
        {
            if (c is Text)
            {
                return "\"" + ((Text)c).text + "\"";
            }
            if (c is Button)
            {
                // An inactive selected toggle prints as "[musicOn (off) *]".
                return "[" + c.name + (((Button)c).interactable ? "" : " (off)") + (Selected(c) ? " *" : "") + "]";
            }
            // Anything else here is an Image or RawImage, the only other kinds Look collects.
            string name = c is Image ? ((Image)c).sprite.name : ((RawImage)c).texture.name;
            return "<" + (string.IsNullOrEmpty(name) ? "image" : name) + ">";
        }

        /// <summary>A toggle shows its on panel when it is the chosen one.</summary>
        private static bool Selected(Component button)
        {
            // Transform.Find looks only at direct children, and activeSelf ignores the parents'
            // state.
            Transform on = button.transform.Find("onPanel");
            return on != null && on.gameObject.activeSelf;
        }

        /// <summary>The nearest screen or panel that holds a UI element.</summary>
        private static Transform Owner(Component c)
        {
            // Buttons never own elements, so a button's label groups under the button's panel; an
            // owner holds a BaseMonoBehaviour or has a name ending in "Panel".
            return Ancestors(c.transform).FirstOrDefault(a => a.GetComponent<Button>() == null
                && (a.GetComponent<BaseMonoBehaviour>() != null || a.name.EndsWith("Panel")));
        }
    }
}
