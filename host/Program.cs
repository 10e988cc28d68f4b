// The start: loads the main menu and runs the engine's frame loop. Each line typed on standard input
// stands in for a player's touch (see README): press Class.Method [argument], key NAME, touch X Y,
// release, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float StepSeconds = 0.1f; // frames run after each command, so the game reacts

    static Vector2 touchPosition;
    static bool touching;

    public static void Main()
    {
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        EngineHost.Run(StepSeconds);

        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            try
            {
                Command(words, line);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e));
            }
            EngineHost.Run(StepSeconds);
        }
        if (EngineHost.QuitRequested) Console.WriteLine("> application quit");
    }

    static void Command(string[] words, string line)
    {
        switch (words[0])
        {
            case "press" when words.Length >= 2:
                Press(words[1], words.Length > 2 ? line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim() : null);
                break;
            case "key" when words.Length == 2:
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "touch" when words.Length == 3:
                var point = new Vector2(Number(words[1]), Number(words[2]));
                Input.SetMousePosition(point);
                Input.SetMouseButton(0, true);
                Input.SetTouches(new Touch { fingerId = 0, position = point, phase = touching ? TouchPhase.Moved : TouchPhase.Began });
                touchPosition = point;
                touching = true;
                EngineHost.Frame();
                Input.SetTouches(new Touch { fingerId = 0, position = point, phase = TouchPhase.Stationary });
                break;
            case "release":
                Input.SetMouseButton(0, false);
                Input.SetTouches(new Touch { fingerId = 0, position = touchPosition, phase = TouchPhase.Ended });
                touching = false;
                EngineHost.Frame();
                Input.SetTouches();
                break;
            case "wait" when words.Length == 2:
                EngineHost.Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("? commands: press Class.Method [argument] | key NAME | touch X Y | release | wait SECONDS | show | quit");
                break;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // Calls the public handler as the button wired to it would: on the button's target when the scene
    // wires one (refused while that button is hidden or not interactable), else on the first active
    // component of that class. "Object/Class.Method" picks the component on the object of that name.
    static void Press(string handler, string argument)
    {
        string objectName = null;
        int slash = handler.IndexOf('/');
        if (slash >= 0)
        {
            objectName = handler.Substring(0, slash);
            handler = handler.Substring(slash + 1);
        }
        int dot = handler.LastIndexOf('.');
        if (dot <= 0)
        {
            Console.WriteLine("! press needs Class.Method");
            return;
        }
        string className = handler.Substring(0, dot), methodName = handler.Substring(dot + 1);
        Type type = typeof(Data).Assembly.GetTypes().FirstOrDefault(t => t.Name == className || t.FullName == className);
        MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
        if (method == null)
        {
            Console.WriteLine("! no public handler " + handler);
            return;
        }

        var wired = Scenes.ButtonsFor(type.Name + "." + methodName)
            .Where(b => objectName == null || b.target.name == objectName || b.button.name == objectName).ToList();
        Component target;
        if (wired.Count > 0)
        {
            var shown = wired.Where(b => b.button.gameObject.activeInHierarchy).ToList();
            var usable = shown.FirstOrDefault(b => b.button.interactable && b.target.gameObject.activeInHierarchy);
            if (usable.button == null)
            {
                Console.WriteLine(shown.Count == 0 ? "! the button for " + handler + " is not on screen"
                    : "! the button " + shown[0].button.name + " is not interactable");
                return;
            }
            target = usable.target;
        }
        else
        {
            var found = (Array)typeof(UnityEngine.Object).GetMethods()
                .First(m => m.Name == "FindObjectsOfType" && m.IsGenericMethod && m.GetParameters().Length == 0)
                .MakeGenericMethod(type).Invoke(null, null);
            target = found.Cast<Component>().FirstOrDefault(c => objectName == null || c.name == objectName);
            if (target == null)
            {
                Console.WriteLine("! no active " + className + (objectName != null ? " on " + objectName : "") + " in scene " + SceneManager.GetActiveScene().name);
                return;
            }
        }

        object[] arguments = method.GetParameters().Select(p => Convert(argument, p.ParameterType)).ToArray();
        Console.WriteLine("> " + target.name + ": " + type.Name + "." + methodName + "(" + argument + ")");
        method.Invoke(target, arguments);
    }

    static object Convert(string argument, Type type)
    {
        if (argument == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type == typeof(string)) return argument;
        if (type.IsEnum) return Enum.Parse(type, argument, true);
        if (type == typeof(GameObject)) return Scenes.FindAny(argument) ?? throw new ArgumentException("no object named " + argument);
        if (typeof(Component).IsAssignableFrom(type)) return Scenes.FindAny(argument)?.GetComponent(type) ?? throw new ArgumentException("no " + type.Name + " on " + argument);
        return System.Convert.ChangeType(argument, type, CultureInfo.InvariantCulture);
    }

    // The active scene and the texts that are on screen.
    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
                Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", " / "));
        }
    }
}
