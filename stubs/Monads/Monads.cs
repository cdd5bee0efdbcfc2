// Stand-in for Monads.NET (namespace System.Monads): the null-safe "maybe" extensions the game calls, the dictionary
// With(key), and the library's own Tuple<T1, T2>. Null means a null reference (as in Monads.NET: a destroyed
// UnityEngine.Object is not null here).
using System.Collections.Generic;

namespace System.Monads
{
	public static class MaybeObjects
	{
		/// <summary>action(source), or default when source is null.</summary>
		public static TResult With<TSource, TResult>(this TSource source, Func<TSource, TResult> action) where TSource : class
		{
			return source != null ? action(source) : default(TResult);
		}

		/// <summary>action(source), or defaultValue when source is null.</summary>
		public static TResult Return<TSource, TResult>(this TSource source, Func<TSource, TResult> action, TResult defaultValue) where TSource : class
		{
			return source != null ? action(source) : defaultValue;
		}

		/// <summary>source when it is not null and condition holds, else null.</summary>
		public static TSource If<TSource>(this TSource source, Func<TSource, bool> condition) where TSource : class
		{
			return source != null && condition(source) ? source : null;
		}

		/// <summary>source when it is not null and condition does not hold, else null.</summary>
		public static TSource IfNot<TSource>(this TSource source, Func<TSource, bool> condition) where TSource : class
		{
			return source != null && !condition(source) ? source : null;
		}

		/// <summary>Runs action on source unless it is null; returns source.</summary>
		public static TSource Do<TSource>(this TSource source, Action<TSource> action) where TSource : class
		{
			if (source != null)
				action(source);
			return source;
		}

		/// <summary>source, or recoverAction() when source is null.</summary>
		public static TSource Recover<TSource>(this TSource source, Func<TSource> recoverAction) where TSource : class
		{
			return source ?? recoverAction();
		}

		/// <summary>Safe cast: source as TResult, default when it is not one.</summary>
		public static TResult OfType<TResult>(this object source)
		{
			return source is TResult ? (TResult)source : default(TResult);
		}

		/// <summary>(action(source), null), or (default, exception) when action throws; (default, null) for a null source.</summary>
		public static Tuple<TResult, Exception> TryWith<TSource, TResult>(this TSource source, Func<TSource, TResult> action) where TSource : class
		{
			if (source == null)
				return new Tuple<TResult, Exception>(default(TResult), null);
			try { return new Tuple<TResult, Exception>(action(source), null); }
			catch (Exception e) { return new Tuple<TResult, Exception>(default(TResult), e); }
		}
	}

	public static class MaybeDictionary
	{
		/// <summary>The value under key, or default when source is null or has no such key.</summary>
		public static TValue With<TKey, TValue>(this IDictionary<TKey, TValue> source, TKey key)
		{
			TValue value;
			return source != null && key != null && source.TryGetValue(key, out value) ? value : default(TValue);
		}
	}

	public class Tuple<T1, T2>
	{
		public T1 Item1 { get; private set; }
		public T2 Item2 { get; private set; }

		public Tuple(T1 item1, T2 item2) { Item1 = item1; Item2 = item2; }
	}
}
