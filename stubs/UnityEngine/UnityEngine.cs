// A plain stand-in for the Unity engine, so that GeneratorMain builds and runs outside Unity.
// It holds only the members that GeneratorMain and the start program (example/) call. It has no
// scene files, no editor and no GPU: Camera.Render fills the target with the background colour
// and draws no sprites, Destroy frees nothing, and the frame loop is the start program's. Texture
// pixels live in memory with row 0 at the bottom, and EncodeToPNG writes a real PNG via SkiaSharp.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SkiaSharp;

namespace UnityEngine
{
    public class Object
    {
        public string name = "";

        // Managed memory is freed by the garbage collector, so there is nothing to release here.
        public static void Destroy(Object obj) { }

        public static void DestroyImmediate(Object obj) { }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

        // Calls the named method, private ones too, on every component of this object that has it.
        public void SendMessage(string methodName)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                method?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class Transform : Component
    {
        readonly List<Transform> children = new List<Transform>();
        Transform parent;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
        }

        public Transform Find(string childName) => children.Find(child => child.gameObject.name == childName);
    }

    public class MonoBehaviour : Component
    {
        static readonly List<IEnumerator> running = new List<IEnumerator>();

        // Runs the routine up to its first yield; ResumeCoroutines carries it on frame by frame.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                running.Add(routine);
            }
        }

        // Called once a frame by the frame loop. Returns whether any routine is still running.
        public static bool ResumeCoroutines()
        {
            foreach (IEnumerator routine in running.ToArray())
            {
                running.Remove(routine);
                if (routine.MoveNext())
                {
                    running.Add(routine);
                }
            }
            return running.Count > 0;
        }
    }

    public static class Random
    {
        public static int Range(int min, int max) => max <= min ? min : System.Random.Shared.Next(min, max);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Mathf
    {
        public static float Floor(float f) => MathF.Floor(f);
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 one => new Vector2(1, 1);

        public static Vector2 operator *(Vector2 v, float d) => new Vector2(v.x * d, v.y * d);
    }

    public enum FilterMode { Point }

    public class HideInInspectorAttribute : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class Texture : Object
    {
        public readonly int width, height;
        public FilterMode filterMode;
        // Row 0 is the bottom row, as in the engine.
        internal readonly Color32[] pixels;

        protected Texture(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color32[width * height];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : base(width, height) { }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(Color32[] colors) => colors.CopyTo(pixels, 0);

        // The pixels are already where they are drawn from: there is no GPU copy to upload to.
        public void Apply() { }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int row = 0; row < (int)source.height; row++)
            {
                Array.Copy(from.pixels, ((int)source.y + row) * from.width + (int)source.x, pixels, (destY + row) * width + destX, (int)source.width);
            }
        }

        public byte[] EncodeToPNG()
        {
            using SKBitmap bitmap = new SKBitmap(new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul));
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color32 pixel = pixels[y * width + x];
                    bitmap.SetPixel(x, height - 1 - y, new SKColor(pixel.r, pixel.g, pixel.b, pixel.a));
                }
            }
            return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth) : base(width, height) { }
    }

    public class Camera : Component
    {
        public RenderTexture targetTexture;
        public Color32 backgroundColor;

        // Stands in for the renderer: clears the target to the background colour, draws no sprites.
        public void Render() => Array.Fill(targetTexture.pixels, backgroundColor);
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { rect = rect };
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Dropdown : Component
    {
        public int value;
    }

    public class Slider : Component
    {
        public float value, maxValue;
    }

    public class RawImage : Component
    {
        public Texture texture;
    }
}
