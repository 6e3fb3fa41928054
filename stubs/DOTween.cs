// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, InCubic }

    public static class DOTween
    {
        internal static readonly List<Tween> s_running = new List<Tween>();

        static DOTween()
        {
            // This stub advances tweens on EngineHost.FrameUpdate, whereas DOTween runs its own
            // update component.
            EngineHost.FrameUpdate += Update;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        static void Update()
        {
            foreach (Tween t in s_running.ToArray())
            {
                if (t.m_killed) continue;
                try { t.Advance(Time.deltaTime); }
                catch (Exception e) { Debug.LogError("DOTween: " + e); }
            }
        }
    }

    public abstract class Tween
    {
        internal bool m_killed;
        internal float m_elapsed;
        internal Ease m_ease = Ease.OutQuad;
        internal TweenCallback m_onComplete;

        protected Tween()
        {
            DOTween.s_running.Add(this);
        }

        internal abstract float Duration { get; }

        // Puts the tween at time t of its own clock; false when its target is gone.
        internal abstract bool Goto(float t);

        public void Kill()
        {
            m_killed = true;
            DOTween.s_running.Remove(this);
        }

        internal void Advance(float dt)
        {
            m_elapsed += dt;
            if (!Goto(Math.Min(m_elapsed, Duration)))
                Kill();
            else if (!m_killed && m_elapsed >= Duration)
                Complete();
        }

        internal void Complete()
        {
            Kill();
            if (m_onComplete != null)
                m_onComplete();
        }
    }

    public class Tweener : Tween
    {
        readonly UnityEngine.Object m_target;
        readonly float m_duration;
        readonly Func<Action<float>> m_startup;
        Action<float> m_apply;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            m_target = target;
            m_duration = duration;
            m_startup = startup;
        }

        internal override float Duration { get { return m_duration; } }

        internal override bool Goto(float t)
        {
            if (m_target == null)
                return false;
            if (m_apply == null)
                m_apply = m_startup();
            float p = m_duration > 0 ? Math.Clamp(t / m_duration, 0f, 1f) : 1f;
            switch (m_ease)
            {
                case Ease.Linear: break;
                case Ease.InCubic: p = p * p * p; break;
                default: p = p * (2 - p); break;
            }
            m_apply(p);
            return true;
        }
    }

    public class Sequence : Tween
    {
        class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback call;
            public bool done;
        }

        readonly List<Item> m_items = new List<Item>();
        float m_lastAppended;

        internal override float Duration
        {
            get
            {
                float d = 0;
                foreach (Item it in m_items)
                    d = Math.Max(d, it.at + (it.tween != null ? it.tween.Duration : 0));
                return d;
            }
        }

        public Sequence Append(Tween t)
        {
            m_lastAppended = Duration;
            return Insert(m_lastAppended, t, null);
        }

        public Sequence Join(Tween t)
        {
            return Insert(m_lastAppended, t, null);
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            return Insert(Duration, null, callback);
        }

        public Sequence InsertCallback(float atPosition, TweenCallback callback)
        {
            return Insert(atPosition, null, callback);
        }

        Sequence Insert(float at, Tween t, TweenCallback call)
        {
            if (t != null)
                DOTween.s_running.Remove(t);
            int i = m_items.Count;
            while (i > 0 && m_items[i - 1].at > at)
                i--;
            m_items.Insert(i, new Item { at = at, tween = t, call = call });
            return this;
        }

        /// <summary>
        /// This stub ignores a Sequence's own ease: items run on raw elapsed time, unlike DOTween,
        /// which can ease a whole Sequence.
        /// </summary>
        internal override bool Goto(float t)
        {
            for (int i = 0; i < m_items.Count && m_items[i].at <= t && !m_killed; i++)
            {
                Item it = m_items[i];
                if (it.done)
                    continue;
                if (it.tween == null)
                {
                    it.done = true;
                    if (it.call != null)
                        it.call();
                }
                else if (it.tween.m_killed || !it.tween.Goto(Math.Min(t - it.at, it.tween.Duration)))
                    it.done = true;
                else if (t - it.at >= it.tween.Duration)
                {
                    it.done = true;
                    it.tween.Complete();
                }
            }
            return true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.m_ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.m_onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.volume;
                return p => target.volume = from * (1 - p) + endValue * p;
            });
        }

        public static Tweener DOFade(this UnityEngine.UI.Image target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = from * (1 - p) + endValue * p;
                    target.color = c;
                };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue);
        }

        static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = get();
                return p => set(from * (1 - p) + endValue * p);
            });
        }
    }
}
