using System;
using System.Collections.Generic;

/// <summary>
/// Serializable wrapper of a list, drawn as a reorderable list in the inspector.
/// </summary>
[Serializable]
public class ReorderableCollectionWrapper<T> {
	public List<T> collection = new List<T>();
}
