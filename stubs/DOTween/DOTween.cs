// Stand-in for DOTween (DG.Tweening): a working replacement for the tweens the game starts. A path
// tween moves the target's local position through its waypoints on the engine's frame loop, eased,
// and calls OnComplete at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening.Plugins.Core.PathCore { public class Path { internal Vector3[] points; } }
namespace DG.Tweening.Plugins.Options { public struct PathOptions { } }

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, Flash, InFlash, OutFlash, InOutFlash }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal abstract bool Alive { get; }
        internal abstract void Apply(float t);

        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static void Run(Tween tween)
        {
            if (!hooked)
            {
                hooked = true;
                EngineLoop.FrameUpdate += Tick;
                EngineLoop.Unloaded += running.Clear;
            }
            running.Add(tween);
        }

        static void Tick()
        {
            foreach (var t in running.ToArray())
            {
                if (!t.Alive) { running.Remove(t); continue; }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                t.Apply(Eased(t.ease, k));
                if (k >= 1)
                {
                    running.Remove(t);
                    if (t.onComplete != null) t.onComplete();
                }
            }
        }

        static float Eased(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear: case Ease.Flash: return k;
                case Ease.InQuad: case Ease.InFlash: return k * k;
                case Ease.OutQuad: case Ease.OutFlash: return k * (2 - k);
                // Every ease not named above, the sine eases and InOutFlash included, takes the
                // in-out quadratic curve, and the Flash eases never flash, unlike in DOTween.
                default: return k < 0.5f ? 2 * k * k : -1 + (4 - 2 * k) * k;
            }
        }
    }

    public abstract class Tweener : Tween { }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal Transform target;
        internal Vector3[] points;
        internal override bool Alive { get { return target; } }

        internal override void Apply(float t)
        {
            // Time is split evenly between segments whatever their length: with three points and t
            // 0.5, pos is 1 and i is 1, so the target sits exactly on the middle point. DOTween
            // moves along the path's length at even speed.
            float pos = t * (points.Length - 1);
            int i = Math.Min((int)pos, points.Length - 2);
            target.localPosition = i < 0 ? points[0] : Vector3.Lerp(points[i], points[i + 1], pos - i);
        }
    }
}

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are ignored, so the path is always
        /// straight segments, where DOTween curves a CatmullRom path.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration,
            PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            var points = new Vector3[path.Length + 1];
            points[0] = target.localPosition;
            Array.Copy(path, 0, points, 1, path.Length);
            var tween = new TweenerCore<Vector3, Path, PathOptions> { target = target, points = points, duration = duration };
            Tween.Run(tween);
            return tween;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}
