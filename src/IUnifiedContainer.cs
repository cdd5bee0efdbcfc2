/// <summary>
/// Marks a serializable holder of T values that the inspector edits as one unit.
/// </summary>
public interface IUnifiedContainer<T> {
}
