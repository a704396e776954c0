// The start: builds the scene, then plays what is typed on standard input, a command a line, as the engine would
// deliver it (see the README), until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static class Program
{
    /// <summary>
    /// Reads commands until standard input ends. tap and touch are followed by one frame so their
    /// effects, such as Start on newly enabled scripts, are in place before the next line; press,
    /// release, pause and show step no frames.
    /// </summary>
    public static void Main()
    {
        Engine.Start(SceneBuilder.Build);
        // One frame before any input runs Start on every active script.
        Engine.Step(Engine.frame);
        string line;
        while((line = Console.ReadLine()) != null)
        {
            // Repeated spaces are dropped, so a blank line gives an empty array, FirstOrDefault
            // gives null, and the line is ignored.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            switch(words.FirstOrDefault())
            {
                case null:
                    break;
                // A known word with too few words after it falls to the default case, so "tap
                // player" prints unknown command.
                case "tap" when words.Length > 2:
                    Tap(words[1], words[2], words.Skip(3).ToArray());
                    Engine.Step(Engine.frame);
                    break;
                case "wait" when words.Length > 1:
                    // Step runs the seconds divided by 1/32, rounded, at least one frame, so "wait
                    // 0.5" runs 16 frames; a bad number throws inside Try and is printed instead
                    // of ending the loop.
                    Engine.Try(() => Engine.Step(float.Parse(words[1], CultureInfo.InvariantCulture)));
                    break;
                case "press" when words.Length > 1:
                    // Any word other than left presses the right half of the screen.
                    Engine.Press(words[1] == "left");
                    break;
                case "release":
                    Engine.Release();
                    break;
                case "touch" when words.Length > 1:
                    Touch(words[1]);
                    Engine.Step(Engine.frame);
                    break;
                case "pause":
                case "resume":
                    // pause sends OnApplicationPause(true) to every active script, resume sends
                    // false.
                    Engine.Pause(words[0] == "pause");
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
    }

    /// <summary>
    /// Several objects share names (coinLabel, car0 and others), so this gives the first one in the
    /// engine's list, active or not, or null.
    /// </summary>
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

    // a button: a public method of a component of the object, or of the GameObject itself
    public static void Tap(string name, string method, params string[] args)
    {
        GameObject g = Find(name);
        // The candidates are the object's components in order, then the GameObject itself; the
        // first whose type has a public method of that name taking exactly as many parameters as
        // words were given wins. A missing object leaves both g and target null.
        object target = g?.GetComponents<Component>().Cast<object>().Append(g).FirstOrDefault(t => Method(t, method, args.Length) != null);
        if(target == null)
        {
            Console.WriteLine(g == null ? "no object " + name : "no method " + method + " on " + name);
            return;
        }
        // Each word is converted to its parameter's type. A GameObject parameter gets the object
        // of that name through Find; anything else goes through Convert.ChangeType with the
        // invariant culture, so "2.5" becomes 2.5f for a float. A failed conversion is printed by
        // Try.
        Engine.Try(() => Engine.Call(target, method, Method(target, method, args.Length).GetParameters()
            .Select((p, i) => p.ParameterType == typeof(GameObject) ? Find(args[i]) : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray()));
    }

    static MethodInfo Method(object target, string name, int count) => target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);

    // the car touches the first active object of that name
    public static void Touch(string name)
    {
        // Unlike Find, only an object active in its hierarchy counts, so inactive prefabs and
        // hidden copies are never touched; its collider reaches the player's scripts as
        // OnTriggerEnter.
        Collider other = Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy)?.GetComponent<Collider>();
        if(other == null) Console.WriteLine("no " + name + " to touch");
        else Engine.Send(Find("player"), "OnTriggerEnter", other);
    }

    // what a person sees: the labels, panels, buttons and pictures on screen, the car and its health
    static void Show()
    {
        List<string> lines = Engine.objects.Where(g => g.transform.parent == null).ToList().SelectMany(g => Lines(g.transform, "")).ToList();
        // Equal neighbouring lines print once with a count, so "x", "x", "x" prints "x (x3)". The
        // inner loop moves i past the run, and same resets at every outer step.
        for(int i = 0, same = 1; i < lines.Count; i++, same = 1)
        {
            for(; i + 1 < lines.Count && lines[i + 1] == lines[i]; i++) same++;
            Console.WriteLine(lines[i] + (same > 1 ? " (x" + same + ")" : ""));
        }
        playerMovement car = Find("player").GetComponent<playerMovement>();
        // The car shows as wrecked when the player object itself is inactive; the heading is the y
        // rotation rounded to whole degrees.
        Console.WriteLine("car: " + Find("gameManager").GetComponent<gameManager>().activePlayerSkin?.name + (car.gameObject.activeSelf ? "" : " (wrecked)") +
            ", health " + car.health + ", heading " + car.transform.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture) +
            ", background " + Find("cam").GetComponent<Camera>().backgroundColor);
        // Groups active objects that have a collider by name, such as "2 coin, 1 cop"; the
        // inactive prefabs are left out.
        Console.WriteLine("on the road: " + string.Join(", ", Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null).GroupBy(g => g.name).Select(n => n.Count() + " " + n.Key)));
    }

    static IEnumerable<string> Lines(Transform t, string indent)
    {
        // An inactive object hides its whole subtree.
        if(!t.gameObject.activeSelf)
            yield break;
        TextMeshProUGUI label = t.GetComponent<TextMeshProUGUI>();
        Image image = t.GetComponent<Image>();
        // A label prints its text only while its alpha is above 0. Otherwise an object whose name
        // ends in Panel or Btn prints as [name], and anything else prints nothing of its own.
        string line = label != null && label.color.a > 0f ? t.name + ": " + label.text : t.name.EndsWith("Panel") || t.name.EndsWith("Btn") ? "[" + t.name + "]" : null;
        // An enabled image adds its sprite name and any partial fill, truncated to a whole
        // percent: fillAmount 0.355 shows "filled 35%".
        if(image != null && image.enabled && (image.sprite != null || image.fillAmount < 1f))
            line = (line ?? t.name) + (image.sprite != null ? " " + image.sprite.name : "") + (image.fillAmount < 1f ? " filled " + (int)(image.fillAmount * 100) + "%" : "");
        if(line != null)
            yield return indent + line;
        for(int i = 0; i < t.childCount; i++)
        {
            // Children indent one step deeper only under an object that printed a line, so silent
            // containers add no depth.
            foreach(string inner in Lines(t.GetChild(i), line == null ? indent : indent + "  ")) yield return inner;
        }
    }
}
