// Stand-in for the Unity engine: sound that keeps what it is asked to play, textures and sprites by name,
// and an immediate-mode GUI that keeps each frame's calls instead of drawing them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastOneShot;
        public float volume = 1, pitch = 1;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;
        float? playsFrom;

        /// <summary>
        /// A clip plays from its delay until Stop, whatever its length. Unity's isPlaying turns
        /// false when an unlooped clip ends.
        /// </summary>
        public bool isPlaying => playsFrom <= Time.timeSinceLevelLoad;
        public void PlayDelayed(float delay)
        {
            if (clip != null) playsFrom = Time.timeSinceLevelLoad + delay;
        }
        public void Stop() => playsFrom = null;
        public void PlayOneShot(AudioClip shot) => lastOneShot = shot;
    }

    public class Texture2D : Object { }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin : Object
    {
        public GUIStyle label = new GUIStyle();
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivot) =>
            GUI.matrix = new Matrix4x4(GUI.matrix.m * System.Numerics.Matrix4x4.CreateRotationZ(angle * MathF.PI / 180, new System.Numerics.Vector3(pivot.x, pivot.y, 0)));
    }

    public static class GUI
    {
        /// <summary>One call of the frame: its place on the screen, its colour and the rotation in force.</summary>
        public record Drawn(Rect rect, string text, Texture2D texture, Color color, float rotation);

        public static readonly List<Drawn> drawn = new List<Drawn>();
        public static Color color = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static GUISkin skin = new GUISkin();
        static readonly Stack<Vector2> groups = new Stack<Vector2>();

        static Vector2 Origin => groups.Count > 0 ? groups.Peek() : new Vector2(0, 0);
        public static void BeginGroup(Rect r) => groups.Push(new Vector2(Origin.x + r.x, Origin.y + r.y));
        public static void EndGroup() => groups.Pop();
        public static void Label(Rect r, string text) => Draw(r, text, null);
        public static void Label(Rect r, Texture2D image) => Draw(r, null, image);
        public static void DrawTexture(Rect r, Texture2D image) => Draw(r, null, image);

        /// <summary>
        /// Only open groups move the rect, and GUI.matrix is kept as its z-turn alone, whereas
        /// Unity draws through the whole matrix.
        /// </summary>
        static void Draw(Rect r, string text, Texture2D image) =>
            drawn.Add(new Drawn(new Rect(Origin.x + r.x, Origin.y + r.y, r.width, r.height), text, image, color, matrix.angle));

        internal static void Clear()
        {
            drawn.Clear();
            groups.Clear();
            color = Color.white;
            matrix = Matrix4x4.identity;
        }
    }
}
