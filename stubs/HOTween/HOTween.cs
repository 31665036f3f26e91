// Stand-in for HOTween (Holoville.HOTween): tweens of fields and properties by name, advanced each frame by the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
	public static class TweenDelegate
	{
		public delegate void TweenCallback();
	}
}

namespace Holoville.HOTween
{
	/// <summary>
	/// This stub has only five ease types; HOTween's EaseType also has sine, expo, elastic, bounce
	/// and other curves.
	/// </summary>
	public enum EaseType { Linear, EaseOutQuad, EaseInCubic, EaseOutCubic, EaseInOutBack }

	public enum LoopType { Restart, Yoyo, Incremental }

	public static class HOTween
	{
		static readonly List<ABSTweenComponent> tweens = new List<ABSTweenComponent>();

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			return Add(new Tweener(target, duration, parms));
		}

		public static Tweener To(object target, float duration, string propName, object endVal, bool isRelative, EaseType easeType, float delay)
		{
			TweenParms parms = new TweenParms().Prop(propName, endVal, isRelative).Ease(easeType);
			parms.delay = delay;
			return To(target, duration, parms);
		}

		internal static T Add<T>(T tween) where T : ABSTweenComponent
		{
			Engine.OnFrame -= Tick;
			Engine.OnFrame += Tick;
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(ABSTweenComponent tween)
		{
			tweens.Remove(tween);
		}

		static void Tick()
		{
			foreach (ABSTweenComponent tween in tweens.ToArray())
				if (!tween.destroyed)
					tween.Advance(Time.deltaTime);
		}
	}

	/// <summary>
	/// This stub offers only Prop, Ease, Loops and OnComplete. HOTween's TweenParms also has Delay,
	/// OnStart, SpeedBased and more, so here a delay can be set only through the long HOTween.To
	/// overload.
	/// </summary>
	public class TweenParms
	{
		internal readonly List<(string name, object value, bool relative)> props = new List<(string, object, bool)>();
		internal EaseType ease = EaseType.EaseOutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal float delay;
		internal TweenDelegate.TweenCallback onComplete;

		public TweenParms Prop(string propName, object endVal)
		{
			return Prop(propName, endVal, false);
		}

		public TweenParms Prop(string propName, object endVal, bool isRelative)
		{
			props.Add((propName, endVal, isRelative));
			return this;
		}

		public TweenParms Ease(EaseType easeType)
		{
			ease = easeType;
			return this;
		}

		public TweenParms Loops(int loops, LoopType loopType)
		{
			this.loops = loops;
			this.loopType = loopType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public class SequenceParms
	{
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;

		public SequenceParms Loops(int loops)
		{
			this.loops = loops;
			return this;
		}

		public SequenceParms OnComplete(TweenDelegate.TweenCallback function)
		{
			onComplete = function;
			return this;
		}
	}

	public abstract class ABSTweenComponent
	{
		public bool autoKillOnComplete = true;
		internal bool destroyed, isComplete, paused;
		internal float elapsed;
		internal int loops = 1;
		internal TweenDelegate.TweenCallback onComplete;

		internal abstract float Duration { get; }
		internal abstract bool GoTo(float time);
		internal abstract bool TargetGone();

		public void Play()
		{
			paused = false;
		}

		public void Pause()
		{
			paused = true;
		}

		public void Kill()
		{
			destroyed = true;
			HOTween.Remove(this);
		}

		public void Complete()
		{
			if (destroyed || isComplete || loops < 0)
				return;
			if (TargetGone())
			{
				Kill();
				return;
			}
			GoTo(Duration);
			Finish();
		}

		internal void Advance(float deltaTime)
		{
			if (paused || isComplete)
				return;
			if (TargetGone())
			{
				Kill();
				return;
			}
			elapsed += deltaTime;
			if (GoTo(elapsed))
				Finish();
		}

		void Finish()
		{
			isComplete = true;
			if (onComplete != null)
				onComplete();
			if (autoKillOnComplete)
				Kill();
		}
	}

	public class Tweener : ABSTweenComponent
	{
		readonly object target;
		readonly float duration, delay;
		readonly EaseType ease;
		readonly LoopType loopType;
		readonly List<Plug> plugs = new List<Plug>();
		bool started;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			delay = parms.delay;
			ease = parms.ease;
			loops = parms.loops;
			loopType = parms.loopType;
			onComplete = parms.onComplete;
			foreach ((string name, object value, bool relative) p in parms.props)
				plugs.Add(new Plug(target, p.name, p.value, p.relative));
		}

		internal override float Duration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

		internal override bool TargetGone()
		{
			return target is UnityEngine.Object o && o == null;
		}

		internal override bool GoTo(float time)
		{
			if (time < delay)
				return false;
			if (!started)
			{
				started = true;
				foreach (Plug p in plugs)
					p.Begin();
			}
			float t = time - delay;
			bool done = loops >= 0 && t >= duration * loops;
			int k = done ? loops - 1 : duration > 0 ? (int)(t / duration) : 0;
			float f = done || duration <= 0 ? 1 : t / duration - k;
			float x = loopType == LoopType.Yoyo && k % 2 == 1 ? Easing.Apply(ease, 1 - f) : Easing.Apply(ease, f) + (loopType == LoopType.Incremental ? k : 0);
			foreach (Plug p in plugs)
				p.Apply(x);
			return done;
		}

		internal void Rewind()
		{
			if (started)
				foreach (Plug p in plugs)
					p.Apply(0);
			isComplete = false;
		}
	}

	public class Sequence : ABSTweenComponent
	{
		readonly List<Tweener> items = new List<Tweener>();
		float total;
		int loop;

		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			paused = true;
			loops = parms.loops;
			onComplete = parms.onComplete;
			HOTween.Add(this);
		}

		public void Append(Tweener tweener)
		{
			HOTween.Remove(tweener);
			items.Add(tweener);
			total += tweener.Duration;
		}

		public void Restart()
		{
			if (destroyed)
				return;
			Rewind();
			loop = 0;
			elapsed = 0;
			isComplete = paused = false;
		}

		internal override float Duration => loops < 0 ? float.PositiveInfinity : total * loops;

		internal override bool TargetGone()
		{
			return items.Exists(i => i.TargetGone());
		}

		internal override bool GoTo(float time)
		{
			bool done = loops >= 0 && time >= Duration;
			int k = done ? loops - 1 : total > 0 ? (int)(time / total) : 0;
			if (k != loop)
			{
				loop = k;
				Rewind();
			}
			float t = done ? total : time - k * total, start = 0;
			foreach (Tweener item in items)
			{
				if (!item.isComplete && t >= start && item.GoTo(t - start))
				{
					item.isComplete = true;
					if (item.onComplete != null)
						item.onComplete();
				}
				start += item.Duration;
			}
			return done;
		}

		void Rewind()
		{
			for (int i = items.Count - 1; i >= 0; i--)
				items[i].Rewind();
		}
	}

	class Plug
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		readonly object target, end;
		readonly bool relative;
		readonly PropertyInfo prop;
		readonly FieldInfo field;
		readonly Type type;
		float[] start, change;
		Quaternion q0, q1;

		internal Plug(object target, string name, object end, bool relative)
		{
			this.target = target;
			this.end = end;
			this.relative = relative;
			for (Type t = target.GetType(); t != null && prop == null && field == null; t = t.BaseType)
			{
				prop = t.GetProperty(name, Flags);
				if (prop == null)
					field = t.GetField(name, Flags);
			}
			type = prop != null ? prop.PropertyType : field?.FieldType;
			if (type == null)
				Debug.LogWarning("HOTween: " + target.GetType().Name + " has no property or field " + name);
		}

		internal void Begin()
		{
			if (type == null)
				return;
			object current = prop != null ? prop.GetValue(target) : field.GetValue(target);
			if (type == typeof(Quaternion))
			{
				q0 = (Quaternion)current;
				q1 = end is Vector3 v ? Quaternion.Euler(v.x, v.y, v.z) : (Quaternion)end;
				return;
			}
			start = Floats(current);
			float[] e = Floats(end);
			if (start == null || e == null)
				return;
			change = new float[start.Length];
			for (int i = 0; i < start.Length; i++)
				change[i] = relative ? e[i] : e[i] - start[i];
		}

		internal void Apply(float x)
		{
			if (type == typeof(Quaternion))
			{
				Set(relative ? q0 * Slerp(Quaternion.identity, q1, x) : Slerp(q0, q1, x));
				return;
			}
			if (change == null)
				return;
			float[] v = new float[start.Length];
			for (int i = 0; i < v.Length; i++)
				v[i] = start[i] + change[i] * x;
			if (type == typeof(Vector3))
				Set(new Vector3(v[0], v[1], v[2]));
			else if (type == typeof(Color))
				Set(new Color(v[0], v[1], v[2], v[3]));
			else if (type == typeof(int))
				Set((int)Math.Round(v[0]));
			else
				Set(v[0]);
		}

		void Set(object value)
		{
			if (prop != null)
				prop.SetValue(target, value);
			else
				field.SetValue(target, value);
		}

		/// <summary>
		/// This stub tweens only Vector3, Color, float and int values, plus Quaternion in Begin.
		/// Any other type leaves the member untouched, whereas HOTween also handles Vector2,
		/// Vector4, Rect, strings and more.
		/// </summary>
		static float[] Floats(object o)
		{
			switch (o)
			{
				case Vector3 v: return new[] { v.x, v.y, v.z };
				case Color c: return new[] { c.r, c.g, c.b, c.a };
				case float or int: return new[] { Convert.ToSingle(o) };
				default: return null;
			}
		}

		static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w, sign = 1;
			if (dot < 0)
			{
				dot = -dot;
				sign = -1;
			}
			float wa = 1 - t, wb = t;
			if (dot < 0.9995f)
			{
				double angle = Math.Acos(dot), sin = Math.Sin(angle);
				wa = (float)(Math.Sin(wa * angle) / sin);
				wb = (float)(Math.Sin(wb * angle) / sin);
			}
			wb *= sign;
			float x = wa * a.x + wb * b.x, y = wa * a.y + wb * b.y, z = wa * a.z + wb * b.z, w = wa * a.w + wb * b.w;
			float n = (float)Math.Sqrt(x * x + y * y + z * z + w * w);
			return new Quaternion(x / n, y / n, z / n, w / n);
		}
	}

	static class Easing
	{
		internal static float Apply(EaseType ease, float p)
		{
			switch (ease)
			{
				case EaseType.EaseOutQuad: return 1 - (1 - p) * (1 - p);
				case EaseType.EaseInCubic: return p * p * p;
				case EaseType.EaseOutCubic: return 1 - (1 - p) * (1 - p) * (1 - p);
				case EaseType.EaseInOutBack: return p < 0.5f ? Back(2 * p) / 2 : 1 - Back(2 - 2 * p) / 2;
				default: return p;
			}
		}

		static float Back(float p)
		{
			float s = 2.5949095f;
			return p * p * ((s + 1) * p - s);
		}
	}
}
