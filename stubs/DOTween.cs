// Small working replacement for DOTween (DG.Tweening), which no registry serves: tweens and sequences
// that really run over their duration as the host's frames pass, written from what the game's
// scripts call. Not DOTween's code.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, OutExpo }

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool unscaled, playing = true, complete;
        internal Ease ease = Ease.OutQuad;

        internal void Advance(float dt) => Goto(elapsed + dt);
        internal abstract void Goto(float time);
    }

    public sealed class Tweener : Tween
    {
        private readonly Func<Vector3> _get;
        private readonly Action<Vector3> _set;
        private readonly Vector3 _end;
        private Vector3 _from, _to, _shake;
        private bool _started;
        internal bool relative, isFrom;

        internal Tweener(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, Vector3 shake = default)
        {
            this.target = target;
            _get = get; _set = set; _end = end; _shake = shake;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        internal override void Goto(float time)
        {
            if (!_started)
            {
                _started = true;
                _from = _get();
                _to = relative ? _from + _end : _end;
                if (isFrom) { var f = _from; _from = _to; _to = f; }
            }
            elapsed = time;
            float t = duration <= 0 ? 1 : Mathf.Clamp(time / duration, 0, 1);
            complete = t >= 1;
            if (_shake.magnitude > 0)
                _set(complete ? _from : _from + new Vector3(_shake.x * Random.Range(-1f, 1f), _shake.y * Random.Range(-1f, 1f), _shake.z * Random.Range(-1f, 1f)) * (1 - t));
            else
                _set(_from + (_to - _from) * Eased(t));
        }

        private float Eased(float t) =>
            ease == Ease.Linear ? t : ease == Ease.OutQuad ? 1 - (1 - t) * (1 - t) : t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence Add(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            items.Add((at, t));
            duration = Math.Max(duration, at + t.duration);
            return this;
        }

        internal override void Goto(float time)
        {
            elapsed = time;
            foreach (var (at, t) in items.Where(i => time >= i.at - 1e-4f && !i.tween.complete)) t.Goto(time - at);
            complete = items.All(i => i.tween.complete);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        public static int Play(object target)
        {
            var found = tweens.Where(t => Equals(t.target, target) && !t.playing).ToList();
            found.ForEach(t => t.playing = true);
            return found.Count;
        }

        internal static void Update(float dt, float unscaledDt)
        {
            foreach (var t in tweens.ToList())
            {
                if (t.target is UnityEngine.Object o && o == null) { tweens.Remove(t); continue; }
                if (t.playing) t.Advance(t.unscaled ? unscaledDt : dt);
                if (t.complete) tweens.Remove(t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener From(this Tweener t) { t.isFrom = true; return t; }
        public static Tweener SetRelative(this Tweener t) { t.relative = true; return t; }
        public static Tweener SetEase(this Tweener t, Ease ease) { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t);
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
    }

    public static class ShortcutExtensions
    {
        private static Vector3 X(float f) => new Vector3(f, 0, 0);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            new Tweener(t, () => X(t.position.y), v => t.position = new Vector3(t.position.x, v.x, t.position.z), X(endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            new Tweener(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            new Tweener(t, () => X(t.anchoredPosition.y), v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.x), X(endValue), duration);

        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false) =>
            new Tweener(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration, strength);

        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false) =>
            t.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping);

        public static Tweener DOShakePosition(this Camera c, float duration, float strength = 3, int vibrato = 10, float randomness = 90) =>
            c.transform.DOShakePosition(duration, strength, vibrato, randomness);

        public static Tweener DOShakeRotation(this Camera c, float duration, float strength = 90, int vibrato = 10, float randomness = 90)
        {
            var t = c.transform;
            return new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, Vector3.zero, duration, new Vector3(strength, strength, strength));
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration) =>
            new Tweener(g, () => X(g.color.a), v => g.color.a = v.x, X(endValue), duration);

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) =>
            new Tweener(r, () => X(r.color.a), v => r.color.a = v.x, X(endValue), duration);

        public static Tweener DOText(this Text text, string endValue, float duration) =>
            new Tweener(text, () => Vector3.zero, v => text.text = endValue.Substring(0, Mathf.RoundToInt(endValue.Length * v.x)), X(1), duration) { ease = Ease.Linear };
    }
}
