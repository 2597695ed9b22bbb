/*
 * Runs the game as a text console. Start installs Build as the engine's scene builder, loads scene
 * 0 and runs one frame. Each later input line goes through Do as a click, a held key or a wait,
 * and is followed by one more frame. Screen prints the active objects' non-empty texts and
 * numbered buttons in the order Build created them, and that order also fixes the click numbers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UIButton = UnityEngine.UI.Button;

public static class Host {
    public static void Main() {
        Console.Write(Start());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.Write(Do(line));
    }
    public static string Start() {
        Engine.Build = Build;
        Application.LoadLevel(0);
        Engine.Frame(0);
        return Screen();
    }
    public static string Do(string line) {
        var clickables = Engine.Scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<UIButton>()).ToList();
        // The last word is parsed as n, or 0 if it is not a number. A click outside 1..Count, an
        // unparsable wait or any other line falls through to the "?" reply without running a
        // frame.
        int.TryParse(line.Split(' ')[^1], out int n);
        if (line == "click " + n && n > 0 && n <= clickables.Count)
            clickables[n - 1].onClick.Invoke();
        else if (line == "key D")
            Input.held = KeyCode.D;
        else if (line != "wait " + n)
            return "?\n";
        Engine.Frame(line == "wait " + n ? n : 0);
        // The key counts as held for this one frame only.
        Input.held = null;
        return Screen();
    }
    static string Screen() {
        string screen = "";
        int k = 0;
        foreach (var o in Engine.Scene.Where(o => o.activeInHierarchy)) {
            if (o.GetComponent<Text>()?.text is { Length: > 0 } text)
                screen += text + "\n";
            // GetComponent returns the object's first button, so this numbering matches Do's click
            // list as long as no object carries two buttons.
            if (o.GetComponent<UIButton>() is { } button)
                screen += "[" + ++k + "] " + (button.image?.sprite?.name ?? o.name) + "\n";
        }
        return screen + "\n";
    }

    static void Build(string scene) {
        if (scene == "0") {
            var start = Add<StartScene>("StartScene");
            start.VersionText = Add<Text>("Version");
            start.Notice = Add<Text>("Notice", null, false).gameObject;
            Add<UIButton>("Endless").onClick.AddListener(start.OnStartEndless);
            Add<UIButton>("Painful").onClick.AddListener(start.OnStartPainful);
            Add<GetResources>("GetResources");
        } else if (scene == "2") {
            var loader = Add<PainfulLoader>("PainfulLoader");
            // Ten objects each carry both a Text and a button, so each one shows as a text line
            // followed by its numbered button.
            loader.Buttons = Enumerable.Range(0, 10).Select(i => Add<Text>("Level").gameObject.AddComponent<UIButton>().gameObject).ToArray();
            loader.Notice = Add<Text>("Notice", null, false).gameObject;
        } else {
            var generator = Add<Generator>("GameController");
            generator.isEndless = scene == "1";
            generator.Parent = new GameObject("Parent");
            generator.Title = Add<Text>("Title");
            generator.Progress = Add<Text>("Progress");
            generator.StepText = Add<Text>("StepText");
            generator.PassLevel = Add<Image>("PassLevel", null, false).gameObject;
            Add<UIButton>("Next", generator.PassLevel).onClick.AddListener(generator.Pass);
            generator.FailLevel = Add<Image>("FailLevel", null, false).gameObject;
            Add<UIButton>(generator.isEndless ? "Reset" : "Retry", generator.FailLevel).onClick.AddListener(generator.isEndless ? generator.Reset : generator.Failed);
            Add<UIButton>("Back").onClick.AddListener(generator.Back);
            if (generator.isEndless) {
                generator.gameObject.tag = "GameController";
                generator.Buttons = [];
                generator.ButtonPre = Light(null).gameObject;
                // The endless prototype light is taken out of the scene, so it is never drawn,
                // updated or numbered; only the generator still holds it.
                Engine.Scene.Remove(generator.ButtonPre);
            } else {
                // The level number is the third '/'-separated part of the scene name. For example,
                // 3 gives Level and Steps 3 and 3 × 3 = 9 lights.
                generator.Level = generator.Steps = int.Parse(scene.Split('/')[2]);
                generator.AllButtonCount = 3 * generator.Level;
                // Buttons gets AllButtonCount null entries here, while ButtonObjects gets one new
                // light per entry, each parented under Parent.
                generator.Buttons = [.. new Button[generator.AllButtonCount]];
                generator.ButtonObjects = generator.Buttons.Select(b => Light(generator).gameObject).ToArray();
            }
        }
    }
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        var made = new GameObject(name);
        // Activity is checked up the parent chain, so children of a hidden panel stay hidden; this
        // keeps Next unseen until PassLevel is activated.
        made.transform.parent = parent?.transform;
        made.SetActive(active);
        return made.AddComponent<T>();
    }
    static Button Light(Generator generator) {
        var light = Add<Image>("Light", generator?.Parent).gameObject.AddComponent<Button>();
        light.ButtonComponent = light.gameObject.AddComponent<UIButton>();
        light.ButtonComponent.onClick.AddListener(light.OnPress);
        light.isEndless = generator == null;
        light.IsPressed = false;
        light.Generator = generator;
        return light;
    }
}
