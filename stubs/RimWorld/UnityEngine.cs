/*
 * Stand-in for the Unity types the mod calls; a run sets the keys held.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public static readonly Vector2 zero;
    }

    public struct Rect
    {
        public float width;

        public Rect(float x, float y, float width, float height) { this.width = width; }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public enum KeyCode { RightAlt, LeftAlt }

    public static class Input
    {
        public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => Held.Contains(key);
    }
}
