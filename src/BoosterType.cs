/// <summary>
/// Tests parse these names from button names ("Booster" + name), so renaming a value breaks them.
/// </summary>
public enum BoosterType {
	None,
	Rollback,
	Freeze,
	ExplosiveBall,
	Laser,
	ElectricFinger,
	HomingBall
}
