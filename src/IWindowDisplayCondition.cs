/// <summary>
/// A window that WindowConditionalQueue shows only while CanBeShown holds.
/// </summary>
public interface IWindowDisplayCondition {
	bool CanBeShown();
}
