// Stands in for UnityEngine.Input, KeyCode, Touch and TouchPhase: keys and one-finger taps come from the host (Input.Press, Input.Tap).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> downFrames = new Dictionary<KeyCode, int>();
        static Touch tap;
        static int tapFrame = -1;

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount => tapFrame == Engine.Frame ? 1 : 0;

        public static bool anyKeyDown
        {
            get
            {
                foreach (int frame in downFrames.Values)
                {
                    if (frame == Engine.Frame)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Stand-in only: the key is down during the next frame only.</summary>
        public static void Press(KeyCode key) => downFrames[key] = Engine.Frame + 1;

        public static bool GetKeyDown(KeyCode key) => downFrames.TryGetValue(key, out int frame) && frame == Engine.Frame;

        /// <summary>Stand-in only: a finger touches down at position (screen pixels) during the next frame only.</summary>
        public static void Tap(Vector2 position)
        {
            tap = new Touch { position = position, phase = TouchPhase.Began };
            tapFrame = Engine.Frame + 1;
        }

        public static Touch GetTouch(int index) => index < touchCount ? tap : throw new ArgumentException("Index out of bounds.");
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
}
