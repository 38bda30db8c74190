// The start: does the engine's part for GeneratorMain. It builds the scene in code, runs frames
// at 60 a second, and takes one line of standard input a click or an edit:
//   "<field> <value>"  sets that control of GeneratorMain (input field text, dropdown or slider value)
//   "<Method>"         calls that public method of GeneratorMain, as a button would
//   ""                 lets time pass
// After each line it prints the ten layers with the preview frame, and the six slider labels.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const float frameTime = 1f / 60;

    public static void Main()
    {
        GeneratorMain generator = BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Report(() => Apply(generator, line));
            Report(() => RunFrames(generator));
            PrintScreen(generator);
        }
    }

    /// <summary>
    /// Gives every component field of GeneratorMain its own GameObject, fills every sprite list but
    /// previewSprites with blank placeholders named after the list and index, then sends Awake and Start.
    /// </summary>
    public static GeneratorMain BuildScene()
    {
        GeneratorMain generator = new GameObject("Generator").AddComponent<GeneratorMain>();
        Texture2D blank = new Texture2D(1, 1);
        foreach (FieldInfo field in typeof(GeneratorMain).GetFields())
        {
            if (field.FieldType.IsSubclassOf(typeof(Component)))
            {
                MethodInfo addComponent = typeof(GameObject).GetMethod(nameof(GameObject.AddComponent)).MakeGenericMethod(field.FieldType);
                object component = addComponent.Invoke(new GameObject(field.Name), null);
                field.SetValue(generator, component);
                switch (component)
                {
                    case Slider slider:
                        GameObject label = new GameObject("Text");
                        label.AddComponent<Text>();
                        label.transform.SetParent(slider.transform);
                        break;
                    case InputField input:
                        input.text = field.Name == nameof(GeneratorMain.NumbersToExport) ? generator.NumbersToGenerate.ToString() : "0";
                        break;
                    case Camera camera:
                        // 3 columns of 16 and 4 rows of 20 pixels, on the background that the code keys out.
                        camera.targetTexture = new RenderTexture(48, 80, 24);
                        camera.backgroundColor = new Color32(234, 54, 128, 255);
                        break;
                }
            }
            else if (field.FieldType == typeof(List<Sprite>) && field.Name != nameof(GeneratorMain.previewSprites))
            {
                // One body a race in RaceChoice order; 29 is the most any other list is indexed to (the cloaks).
                int count = field.Name.EndsWith("Body") ? 6 : 29;
                List<Sprite> sprites = new List<Sprite>();
                for (int i = 0; i < count; i++)
                {
                    Sprite sprite = Sprite.Create(blank, new Rect(0, 0, 1, 1), Vector2.one * 0.5f, 32.0f);
                    sprite.name = field.Name + i;
                    sprites.Add(sprite);
                }
                field.SetValue(generator, sprites);
            }
        }
        generator.SendMessage("Awake");
        generator.SendMessage("Start");
        return generator;
    }

    /// <summary>
    /// Runs frames for an eighth of a second, and on while a coroutine runs.
    /// </summary>
    public static void RunFrames(GeneratorMain generator)
    {
        bool running = true;
        for (float time = 0; time < 0.125f || running; time += frameTime)
        {
            Time.deltaTime = frameTime;
            running = MonoBehaviour.ResumeCoroutines();
            generator.SendMessage("LateUpdate");
        }
    }

    static void Apply(GeneratorMain generator, string line)
    {
        if (line == "")
        {
            return;
        }
        string[] words = line.Split(' ', 2);
        string value = words.Length > 1 ? words[1] : "";
        switch (typeof(GeneratorMain).GetField(words[0])?.GetValue(generator))
        {
            case InputField input:
                input.text = value;
                break;
            case Dropdown dropdown:
                dropdown.value = int.Parse(value);
                break;
            case Slider slider:
                slider.value = float.Parse(value);
                break;
            default:
                MethodInfo method = typeof(GeneratorMain).GetMethod(words[0]) ?? throw new MissingMethodException(nameof(GeneratorMain), words[0]);
                method.Invoke(generator, BindingFlags.DoNotWrapExceptions, null, null, null);
                break;
        }
    }

    // Prints what a handler threw, as the engine's console shows it, and goes on.
    static void Report(Action action)
    {
        try
        {
            action();
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static SpriteRenderer[] Layers(GeneratorMain generator) =>
        new[] { generator.bodySprite, generator.eyeSprite, generator.hairSprite, generator.facialHairSprite, generator.earSprite,
                generator.frontCloakSprite, generator.backCloakSprite, generator.outfitSprite, generator.helmetSprite, generator.maskSprite };

    public static Slider[] Sliders(GeneratorMain generator) =>
        new[] { generator.forceHairTypeSlider, generator.cloakTypeSlider, generator.outfitColorSlider,
                generator.hornColorSlider, generator.helmetColorSlider, generator.maskColorSlider };

    // The label that Awake caches from the slider's child "Text".
    public static string Label(Slider slider) => slider.transform.Find("Text").GetComponent<Text>().text;

    static void PrintScreen(GeneratorMain generator)
    {
        int frame = generator.previewSprites.IndexOf(generator.animPreview.sprite);
        Console.WriteLine(string.Join(" | ", Layers(generator).Select(layer => layer.gameObject.name + " " + (layer.sprite?.name ?? "-")))
                          + " | animPreview " + (frame < 0 ? "-" : frame.ToString()));
        Console.WriteLine(string.Join(" | ", Sliders(generator).Select(slider => Label(slider).Replace("\n", ""))));
    }
}
