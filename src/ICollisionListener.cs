/// <summary>
/// Told by LevelCollisionChannels when a shot hits the collider it owns.
/// </summary>
public interface ICollisionListener<T> {
	void OnCollisionEntered(T other);
}
