using System.Collections.Generic;
using System.Linq;

/// <summary>
/// LevelLoader's default provider: deals random balls from the current level's ballGeneratorInfo
/// (curve) or gunBallGeneratorInfo (gun), only the kinds CanSpawn allows. With a
/// spawnDependencyProvider (the gun's is the curve's) only kinds still on the board are dealt.
/// A scheduled prefab (a powerup ball) is dealt first and always allowed.
/// </summary>
public class RandomBallProvider : BallProvider {
	/// <summary>
	/// Deal from gunBallGeneratorInfo instead of ballGeneratorInfo.
	/// </summary>
	public bool gunBalls;

	readonly Queue<BallSequenceElement> scheduled = new Queue<BallSequenceElement>();
	readonly HashSet<BallSequenceElement> specialBalls = new HashSet<BallSequenceElement>();

	public override BallSequenceElement GetBall() {
		specialBalls.RemoveWhere(each => each == null);
		if (scheduled.Count > 0) {
			var special = Instantiate(scheduled.Dequeue()) as BallSequenceElement;
			specialBalls.Add(special);
			return special;
		}
		LevelInfo levelInfo = LevelLoader.currentLevelInfo;
		RandomBallGeneratorInfo generator = levelInfo == null ? null : gunBalls ? levelInfo.gunBallGeneratorInfo : levelInfo.ballGeneratorInfo;
		BallSequenceElement prefab = generator == null ? null : generator.balls.Where(CanSpawn).RandomElement();
		return prefab == null ? null : Instantiate(prefab) as BallSequenceElement;
	}

	public override bool CanSpawn(BallSequenceElement ballType) {
		return ballType == null || specialBalls.Contains(ballType) || spawnDependencyProvider == null || spawnDependencyProvider.HasOnScene(ballType);
	}

	public override bool HasOnScene(BallSequenceElement ballType) {
		return BallSequenceManager.GetBallSequences().Any(each => each.HasBallOfType(ballType));
	}

	public override void ScheduleNextBall(BallSequenceElement prefab) {
		scheduled.Enqueue(prefab);
	}
}
