// The start: loads the main menu and runs the engine's frame loop. Each line typed on standard input
// stands in for a player's touch (see README): press Class.Method [argument], key NAME, touch X Y,
// release, wheel STEPS, middle, wait SECONDS, show, quit.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float StepSeconds = 0.1f; // frames run after each command, so the game reacts
    /// <summary>
    /// Each command is followed by StepSeconds / FrameSeconds = 0.1 / 0.02 = 5 frames. Run uses
    /// this value both as the delta handed to the engine and as the wall-clock pace it sleeps to.
    /// </summary>
    const float FrameSeconds = 0.02f;

    /// <summary>
    /// The "touch" and "release" commands share this state. "touching" decides whether a new touch
    /// is a Began or a Moved, so two "touch" lines without a "release" between them act as a drag.
    /// "release" reports Ended at the last position stored here.
    /// </summary>
    static Vector2 touchPosition;
    static bool touching;

    public static void Main()
    {
        // The engine is reset before the scenes are registered and the first one is loaded. The
        // first Run lets the menu play a step of frames before any command is read.
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Run(StepSeconds);

        string line;
        // QuitRequested is checked before each read, so a quit that the game itself raises during
        // the last Run ends the loop without waiting for another input line.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces never produce empty words, and a blank
            // line produces no words and is skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // A failing command prints its error prefixed with "!" and the session goes on. The
            // frames after it still run.
            try
            {
                Command(words, line);
            }
            catch (Exception e)
            {
                // Handlers are reached by reflection, which wraps their exceptions; unwrapping
                // shows the handler's own exception instead of the wrapper.
                Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e));
            }
            Run(StepSeconds);
        }
        if (EngineHost.QuitRequested) Console.WriteLine("> application quit");
        EngineHost.Quit();
    }

    static void Command(string[] words, string line)
    {
        switch (words[0])
        {
            case "press" when words.Length >= 2:
                // The argument is the remainder of the raw line after the handler word, trimmed,
                // so its inner spacing survives. For example "press A.B 3 4" gives "3 4". With
                // only two words the argument is null.
                Press(words[1], words.Length > 2 ? line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim() : null);
                break;
            case "key" when words.Length == 2:
                // The key name is parsed case-insensitively into a KeyCode. An unknown name
                // throws, and Main reports it.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "touch" when words.Length == 3:
                // Mouse button 0 and a touch are both set at the point, so code that reads either
                // input sees the press.
                var point = new Vector2(Number(words[1]), Number(words[2]));
                Input.SetMousePosition(point);
                Input.SetMouseButton(0, true);
                Input.SetTouches(new Touch(0, touching ? TouchPhase.Moved : TouchPhase.Began, point));
                touchPosition = point;
                touching = true;
                // One frame runs with Began (or Moved). The touch then turns Stationary for the
                // frames Run adds afterwards, so Began is seen in exactly one frame.
                EngineHost.Frame();
                Input.SetTouches(new Touch(0, TouchPhase.Stationary, point));
                break;
            case "release":
                Input.SetMouseButton(0, false);
                // Ended is reported at the stored position for a single frame, then the touch list
                // is emptied.
                Input.SetTouches(new Touch(0, TouchPhase.Ended, touchPosition));
                touching = false;
                EngineHost.Frame();
                Input.SetTouches();
                break;
            case "wheel" when words.Length == 2:
                // Only the vertical scroll component carries the steps.
                Input.SetScrollDelta(new Vector2(0, Number(words[1])));
                break;
            case "middle":
                // Button 2 is held for exactly one frame: a middle click.
                Input.SetMouseButton(2, true);
                EngineHost.Frame();
                Input.SetMouseButton(2, false);
                break;
            case "wait" when words.Length == 2:
                // Frames run for the given seconds at device pace. The usual StepSeconds still
                // follows from Main.
                Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                // Reached by unknown words and also by known words with the wrong number of
                // arguments, because each case's "when" guard fails and control falls through to
                // default.
                Console.WriteLine("? commands: press Class.Method [argument] | key NAME | touch X Y | release | wheel STEPS | middle | wait SECONDS | show | quit");
                break;
        }
    }

    // Frames at the device's pace: what runs on the clock (purchase cooldowns, requests to the
    // leaderboard) sees the time pass too.
    static void Run(float seconds)
    {
        var clock = Stopwatch.StartNew();
        // Float division can land just above a whole number, so 1e-4 is subtracted before rounding
        // up. 0.1 / 0.02 gives 5 frames rather than 6, and 0.03 gives 1.5, rounded up to 2. Zero
        // or negative seconds run no frames.
        int frames = (int)Math.Ceiling(seconds / FrameSeconds - 1e-4);
        for (int i = 1; i <= frames && !EngineHost.QuitRequested; i++)
        {
            // Contacts.Deliver is called once after every frame, before pacing.
            EngineHost.Frame(FrameSeconds);
            Contacts.Deliver();
            // "ahead" is the planned end of frame i minus the real elapsed time. Frame 3 is due at
            // 60 ms; if 45 ms have passed, the loop sleeps 15. When behind schedule it does not
            // sleep, and it runs on until it is back on time.
            int ahead = (int)(i * FrameSeconds * 1000 - clock.ElapsedMilliseconds);
            if (ahead > 0) System.Threading.Thread.Sleep(ahead);
        }
    }

    static float Number(string word)
    {
        // Invariant culture keeps "0.5" readable on any machine locale. Malformed numbers throw
        // and are reported by Main.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // What a player's touch reaches: the scene's button wired to that handler (all of the button's handlers
    // run), refused while it is hidden, not interactable or blocked; the event-system handlers (drag, drop,
    // pointer) of an object on screen; the setters that stand for typing or moving a control.
    // "Name/Class.Method" picks the button, or the object, of that name.
    static readonly string[] Setters = { "Text.set_text", "Slider.set_value" };

    static void Press(string handler, string argument)
    {
        string objectName = null;
        // The split is at the first slash, so "Name/Class.Method" yields the object name and the
        // handler.
        int slash = handler.IndexOf('/');
        if (slash >= 0)
        {
            objectName = handler.Substring(0, slash);
            handler = handler.Substring(slash + 1);
        }
        int dot = handler.LastIndexOf('.');
        // The last dot splits class from method, so "Ns.Menu.Play" gives class "Ns.Menu" and
        // method "Play". With no dot, dot is -1 and both class and method become the whole handler
        // text.
        string className = dot > 0 ? handler.Substring(0, dot) : handler, methodName = handler.Substring(dot + 1);
        // The game's assembly (the one holding Data) is searched before the engine's. The first
        // type whose simple name or full name matches wins.
        Type type = typeof(Data).Assembly.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes())
            .FirstOrDefault(t => t.Name == className || t.FullName == className);
        // This picks the first public instance method of that name that takes at most one
        // parameter, in the order reflection returns them.
        MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
        if (method == null)
        {
            Console.WriteLine("! no public handler " + handler);
            return;
        }

        // Wirings are keyed by the simple type name, so a full class name on the command still
        // matches. The object name may match either the wired target or the button itself.
        var wired = Scenes.ButtonsFor(type.Name + "." + methodName)
            .Where(w => objectName == null || w.target.name == objectName || w.button.name == objectName).ToList();
        if (wired.Count > 0)
        {
            var shown = wired.Where(w => w.button.gameObject.activeInHierarchy).ToList();
            // The first shown button that a touch can reach is used. When there is none, "pressed"
            // is the default struct, whose button is null.
            var pressed = shown.FirstOrDefault(w => Scenes.Pressable(w.button));
            if (pressed.button == null)
            {
                Console.WriteLine(shown.Count == 0 ? "! no button for " + handler + " on screen"
                    : "! button " + shown[0].button.name + (shown[0].button.interactable ? " is blocked" : " is not interactable"));
                return;
            }
            Console.WriteLine("> " + pressed.button.name);
            // Every handler wired to that button runs in wiring order, not only the one named on
            // the command. The list is copied first, so handlers that change the wirings do not
            // disturb this loop.
            foreach (var w in Scenes.OnButton(pressed.button).ToList())
            {
                // A stored call wins. Otherwise the method named after the last dot is looked up
                // on the target's runtime type and invoked with a null argument, so its parameters
                // get defaults.
                if (w.call != null) w.call();
                else Call(w.target.GetType().GetMethod(w.handler.Substring(w.handler.LastIndexOf('.') + 1)), w.target, null);
            }
            return;
        }
        // With no wired button, only the listed setters or methods of the engine's event-system
        // interfaces (the namespace of IEventSystemHandler) may be called directly.
        if (!Setters.Contains(type.Name + "." + methodName)
            && !type.GetInterfaces().Any(i => i.Namespace == typeof(IEventSystemHandler).Namespace && i.GetMethod(methodName) != null))
        {
            Console.WriteLine("! no button calls " + handler);
            return;
        }

        // The generic FindObjectsOfType is closed over the runtime type by reflection, since the
        // type is known only from the command text.
        var found = (Array)typeof(UnityEngine.Object).GetMethods()
            .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethod && m.GetParameters().Length == 0)
            .MakeGenericMethod(type).Invoke(null, null);
        // The first object of that type that matches the name and is not blocked is chosen.
        var target = found.Cast<Component>().FirstOrDefault(c => (objectName == null || c.name == objectName) && !Scenes.Blocked(c.transform));
        if (target == null)
        {
            Console.WriteLine("! no " + className + (objectName != null ? " on " + objectName : "") + " on screen in scene " + SceneManager.GetActiveScene().name);
            return;
        }
        Console.WriteLine("> " + target.name + ": " + type.Name + "." + methodName + (argument != null ? " " + argument : ""));
        // A drag is the player's finger, which the dragged item follows: held at the point, lifted there at the drop.
        if (methodName.EndsWith("Drag") && argument != null)
        {
            // A drag argument must be "X Y". Button 0 stays held for every drag handler except
            // OnEndDrag, which releases it.
            var xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Input.SetMousePosition(new Vector2(Number(xy[0]), Number(xy[1])));
            Input.SetMouseButton(0, methodName != "OnEndDrag");
        }
        Call(method, target, argument);
    }

    static void Call(MethodInfo method, object target, string argument)
    {
        // Each parameter is converted from the same argument string; a parameterless method gets
        // an empty array.
        method.Invoke(target, method.GetParameters().Select(p => Convert(argument, p.ParameterType)).ToArray());
    }

    static object Convert(string argument, Type type)
    {
        // With no argument, value types get their default (0, false, a zero vector) and reference
        // types get null.
        if (argument == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(string)) return argument;
        if (type == typeof(PointerEventData))
        {
            var xy = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A pointer event is built on the current event system with its position taken from "X
            // Y".
            return new PointerEventData(EventSystem.current) { position = new Vector2(Number(xy[0]), Number(xy[1])) };
        }
        // Anything else goes through ChangeType with invariant culture, such as int, float or
        // bool.
        return System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
    }

    // The active scene and the texts that are on screen; in a fight, each enemy, what is thrown and the stage's health too.
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Disabled texts and empty texts are skipped. Line breaks are shown as " / " so each
            // text stays on one output line.
            if (text.enabled && !string.IsNullOrEmpty(text.text))
                Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
        }
        // The fight details need both the GamePlay scene and a stage reference; in other scenes
        // only the texts are listed.
        if (SceneManager.GetActiveScene().name != "GamePlay" || GameSetting.referenceStage == null) return;
        foreach (EnemyHealth enemy in UnityEngine.Object.FindObjectsOfType<EnemyHealth>())
            Console.WriteLine(FormattableString.Invariant($"  enemy {enemy.name} at ({enemy.transform.position.x:0.0}, {enemy.transform.position.y:0.0}): health {enemy.CurrentHealthPoints:0.#}/{enemy.MaxHealthPoints:0.#}"));
        foreach (ThrowableProjectile thrown in UnityEngine.Object.FindObjectsOfType<ThrowableProjectile>())
            Console.WriteLine(FormattableString.Invariant($"  thrown {thrown.name} at ({thrown.transform.position.x:0.0}, {thrown.transform.position.y:0.0})"));
        var stage = GameSetting.referenceStage;
        Console.WriteLine(FormattableString.Invariant($"  stage health {stage.HealthActual:0.#}/{stage.StageHealthAtStart:0.#}"));
    }
}
