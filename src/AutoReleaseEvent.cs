using System;
using System.Collections.Generic;

/// <summary>
/// Handler list shared by the AutoReleaseEvent arities. A handler stays until it is unregistered
/// or its owner is destroyed (a destroyed owner compares equal to null); such entries are dropped
/// when the event is next called. Handlers may register or unregister during a call: the call
/// walks a snapshot and skips entries removed meanwhile.
/// </summary>
public abstract class AutoReleaseEventBase<THandler> where THandler : Delegate {
	class Entry {
		public UnityEngine.Object owner;
		public THandler handler;
		public bool removed;
	}

	readonly List<Entry> entries = new List<Entry>();

	public void Register(UnityEngine.Object owner, THandler handler) {
		entries.Add(new Entry { owner = owner, handler = handler });
	}

	public void Unregister(THandler handler) {
		foreach (var each in entries)
			each.removed |= each.handler.Equals(handler);
		entries.RemoveAll(each => each.removed);
	}

	protected IEnumerable<THandler> LiveHandlers() {
		foreach (var each in entries.ToArray()) {
			if (each.removed)
				continue;
			if (each.owner == null) {
				each.removed = true;
				entries.Remove(each);
				continue;
			}
			yield return each.handler;
		}
	}
}

public class AutoReleaseEvent : AutoReleaseEventBase<Action> {
	public void Call() {
		foreach (var handler in LiveHandlers())
			handler();
	}
}

public class AutoReleaseEvent<T> : AutoReleaseEventBase<Action<T>> {
	public void Call(T arg) {
		foreach (var handler in LiveHandlers())
			handler(arg);
	}
}

public class AutoReleaseEvent<T1, T2> : AutoReleaseEventBase<Action<T1, T2>> {
	public void Call(T1 arg1, T2 arg2) {
		foreach (var handler in LiveHandlers())
			handler(arg1, arg2);
	}
}

public class AutoReleaseEvent<T1, T2, T3> : AutoReleaseEventBase<Action<T1, T2, T3>> {
	public void Call(T1 arg1, T2 arg2, T3 arg3) {
		foreach (var handler in LiveHandlers())
			handler(arg1, arg2, arg3);
	}
}
