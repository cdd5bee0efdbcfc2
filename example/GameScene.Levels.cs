/*
 * Builds in code every prefab and asset the levels need, then registers the level infos in play
 * order. BuildLevels first makes the ball prefabs, the gun and the anchor view, and keeps
 * gunPrefab, gunAnchorPrefab and holeView in fields because LevelPrefab reads them while it
 * assembles each level. It then adds the managers, the boosters and the powerups, which share the
 * explosive ball and the ExplosiveBall booster. After that come four level prefabs and the infos
 * that point at them. The helpers wrap Prefab, Add and Asset with fixed defaults: XY keeps z at 0,
 * WorldSprite sizes a sprite around its object's current position, and LevelInfoAsset sets shared
 * values before the caller's setup runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Everything in play: the ball skin, the balls of six colours and the special balls, plates and a recipe, the
/// boosters and powerups, the level infos with their level prefabs (curve, sequence, trigger, gun with anchors, game
/// action chain, obstacle, bumper, obstructing creature, background) and the managers that load and run them.
/// The Main Camera (orthographic size 5, 640 x 960) sees x in [-3.3, 3.3] and y in [-5, 5]; the gun stands at y = -4.
/// </summary>
public partial class GameScene
{
	/// <summary>
	/// Collider radius of every chain element; sprites are drawn 2 * 0.3 = 0.6 units wide, and the
	/// same 0.6 is each level's spawn interval.
	/// </summary>
	const float BallRadius = 0.3f;
	/// <summary>
	/// The order matters: Take(4) and Take(5) below pick red, green, blue and yellow (then purple)
	/// from the front.
	/// </summary>
	static readonly SpriteType[] BallColours = { SpriteType.Red, SpriteType.Green, SpriteType.Blue, SpriteType.Yellow, SpriteType.Purple, SpriteType.Orange };

	/// <summary>
	/// Kept in fields because other parts of the scene use these after BuildLevels has run.
	/// </summary>
	DefaultStarsController starsController;
	Gun gunPrefab;
	LevelGunAnchor gunAnchorPrefab;
	GameObject holeView;

	partial void BuildLevels()
	{
		// Balls, special balls and the plate.
		var skin = Asset<BallSkinInfo>("BallSkin", each =>
		{
			// One skin entry per colour. Its sprite name is the lower-cased colour, e.g.
			// "ball_red", which is the same name BallPrefab derives for a plain ball.
			each.skinEntries = BallColours.Select(colour => new BallSkinInfo.SkinEntry { spriteType = colour, sprite = BlankSprite("ball_" + colour.ToString().ToLower()) }).ToList();
			each.defaultSprite = BlankSprite("ball_default");
		});
		// Keyed by colour so the puzzle, recipe and generator setups below can pick single balls;
		// the six colours are distinct, so ToDictionary meets no duplicate key.
		var balls = BallColours.ToDictionary(colour => colour, colour => (BallSequenceElement)BallPrefab<Ball>("Ball" + colour, colour));
		// One homing ball for each of the first four colours; the HomingBall booster deals these
		// four as its batch.
		var homingBalls = BallColours.Take(4).Select(colour => (BallSequenceElement)BallPrefab<HomingBall>("HomingBall" + colour, colour)).ToArray();
		// The special balls pass SpriteType.Custom with an explicit sprite name, because their
		// sprite does not follow the colour.
		var laserBall = BallPrefab<LaserBall>("LaserBall", SpriteType.Custom, "ball_laser");
		var explosiveBall = BallPrefab<ExplosiveBall>("ExplosiveBall", SpriteType.Custom, "ball_bomb");
		var plate = BallPrefab<Plate>("Plate", SpriteType.Custom, "plate");
		var powerupBalls = new BallSequenceElement[]
		{
			explosiveBall, BallPrefab<RemoveSimilarBall>("RemoveSimilarBall", SpriteType.Red), BallPrefab<TypeSwitchingBall>("TypeSwitchingBall", SpriteType.Green),
			BallPrefab<TeleportingBall>("TeleportingBall", SpriteType.Blue), BallPrefab<UniversalBall>("UniversalBall", SpriteType.Custom, "ball_universal")
		};

		// Views: background, hole, gun with its ball anchors, the anchor ring the gun can move to.
		var background = Prefab("Background");
		// A 10-unit square covers the whole 6.6 x 10 view.
		WorldSprite(background, "background", 10);
		holeView = Prefab("HoleView");
		// Kept in the holeView field; each level's hole spawns this view through its
		// ObstacleSpawner.
		WorldSprite(holeView, "hole", 1);
		var gun = Prefab("Gun");
		WorldSprite(gun, "gun", 1.2f);
		var currentBall = Object("CurrentBall", gun.transform);
		// Offsets are local to the gun: the loaded ball sits 0.7 above its centre, and the preview
		// sits to the right and slightly below.
		currentBall.transform.localPosition = new Vector3(0, 0.7f, 0);
		var nextBall = Object("NextBall", gun.transform);
		nextBall.transform.localPosition = new Vector3(0.8f, -0.2f, 0);
		// Stored before any LevelPrefab call, because each level's LevelGunInstantiate is given
		// this field.
		gunPrefab = Add<Gun>(gun, each =>
		{
			each.projectileSpeed = 12;
			each.currentBallAnchor = currentBall.transform;
			each.nextBallPreviewAnchor = nextBall.transform;
		});
		Add<GunTapListener>(gun, each =>
		{
			each.gun = gunPrefab;
			// The tap area is a 3 x 3 square centred on the origin.
			each.bounds = new Bounds(Vector3.zero, new Vector3(3, 3, 0));
		});
		Add<GunAnimationController>(gun, each => SetPrivate(each, "animators", new[] { Add<Animator>(gun) }));
		var anchor = Prefab("GunAnchorView");
		var ring = WorldSprite(anchor, "gun_anchor", 1.6f);
		gunAnchorPrefab = Add<LevelGunAnchor>(anchor, each =>
		{
			SetPrivate(each, "renderers", new[] { ring });
			SetPrivate(each, "animation", Add<Animation>(anchor));
		});

		// The managers.
		var manager = Object("LevelLoader");
		// The curve provider is created first so the gun provider can name it as its spawn
		// dependency.
		var curveProvider = Add<RandomBallProvider>(Object("CurveBallProvider", manager.transform));
		var gunProvider = Add<RandomBallProvider>(Object("GunBallProvider", manager.transform), each =>
		{
			each.gunBalls = true;
			each.spawnDependencyProvider = curveProvider;
		});
		Add<SpecialBallReadyListener>(gunProvider.gameObject, each => each.provider = gunProvider);
		// The manager gets the levels collection here, while its entries are only added at the end
		// of this method.
		Add<LevelInfoManager>(manager, each => SetPrivate(each, "levels", levels));
		levelLoader = Add<LevelLoader>(manager, each =>
		{
			each.defaultBallSequenceProvider = curveProvider;
			each.defaultGunProvider = gunProvider;
		});
		Add<BallSequenceManager>(manager);
		Add<InputAreaManager>(manager);
		var scoreCounter = Add<ScoreCounter>(manager);
		starsController = Add<DefaultStarsController>(manager, each =>
		{
			each.scoreCounter = scoreCounter;
			each.playerData = playerData;
		});
		Add<BoosterEffectController>(manager, each => each.soundEffectsController = soundEffects);
		Add<Skin>(manager, each =>
		{
			each.balls = skin.GetSprites().ToArray();
			each.defaultSprite = skin.defaultSprite;
			each.background = background.GetComponent<SpriteRenderer>().sprite;
		});

		// Boosters: each a Booster with its GameAction; the ball boosters deal their special balls to the gun.
		var boosterNames = new[] { "Rollback", "Freeze", "Explosive ball", "Laser", "Electric finger", "Homing ball" };
		// Parallel to boosterNames: entry i takes boosterNames[i] and index i, and pickups use
		// boosters[2], the ExplosiveBall booster.
		var boosters = new[]
		{
			BoosterPrefab(BoosterType.Rollback, go => Add<GARollback>(go)),
			BoosterPrefab(BoosterType.Freeze, go => Add<GAFreezeBooster>(go, each => each.duration = 5)),
			BoosterPrefab(BoosterType.ExplosiveBall, go => Add<GAExplosiveBall>(go, each =>
			{
				// The booster's balls come from a disabled one-batch provider on the same object;
				// both stay off until the booster is used.
				SetPrivate(each, "explosiveSequenceProvider", BoosterBalls(go, explosiveBall));
				each.enabled = false;
			})),
			BoosterPrefab(BoosterType.Laser, go => Add<GALaser>(go, each =>
			{
				SetPrivate(each, "sequenceProvider", BoosterBalls(go, laserBall));
				each.enabled = false;
			})),
			BoosterPrefab(BoosterType.ElectricFinger, go =>
			{
				var sensor = Object("Sensor", go.transform);
				Add<GAElectricFinger>(go, each =>
				{
					each.duration = 5;
					// The sensor is a child object with its own 0.4 sphere, slightly larger than a
					// ball's 0.3.
					each.ballSensor = Add<BallSensor>(sensor, ballSensor => ballSensor.sphereCollider = Add<SimpleSphereCollider>(sensor, collider => collider.radius = 0.4f));
				});
			}),
			BoosterPrefab(BoosterType.HomingBall, go => Add<GAHomingBall>(go, each =>
			{
				each.duration = 10;
				// BoosterBalls gets the whole four-ball array as its params argument, so that
				// array becomes a single batch.
				SetPrivate(each, "sequenceProvider", BoosterBalls(go, homingBalls));
			}))
		};
		// Prices rise by 10 per slot: Rollback 30, Freeze 40, Explosive ball 50, Laser 60,
		// Electric finger 70, Homing ball 80.
		boosterInfo = Asset<BoosterInfo>("BoosterInfo", each => each.boosters = boosters.Select((booster, i) => new BoosterInfo.BoosterEntry
		{
			icon = "booster_" + booster.boosterType.ToString().ToLower(),
			lockedIcon = "booster_" + booster.boosterType.ToString().ToLower() + "_locked",
			name = boosterNames[i],
			price = 30 + 10 * i,
			booster = booster,
			index = i
		}).ToArray());

		// Powerups: a special ball for the gun, or (the bomb) a pickup on the field that gives an explosive ball when shot.
		var pickups = new[] { XY(-1.3f, -0.5f), XY(0.6f, -0.5f) }.Select((point, i) =>
		{
			// Named BombPickup1 and BombPickup2 from the zero-based index.
			var go = Prefab("BombPickup" + (i + 1));
			// Set before WorldSprite, because WorldSprite centres the sprite's bounds on the
			// object's position at the time of the call.
			go.transform.position = point;
			WorldSprite(go, "pickup_bomb", 0.8f);
			return Add<PowerupActivator>(go, each =>
			{
				each.sphereCollider = Add<SimpleSphereCollider>(go, collider => collider.radius = 0.4f);
				// Shooting a pickup hands over the ExplosiveBall booster (index 2 of the boosters
				// array).
				each.boosterPrefab = boosters[2];
			});
		}).ToArray();
		// Name and description in pairs: type t uses entries 2t and 2t + 1, so the five pairs
		// cover type values 0 to 4.
		var powerupTexts = new[]
		{
			"Bomb", "A bomb lies on the field: shoot it for an explosive ball.",
			"Explode similar", "A ball that takes the balls of its colour in its group along.",
			"Switch type", "A ball that paints five balls on each side in its colour.",
			"Teleport", "A ball that appears where you tap.",
			"Universal", "A ball that takes the colour of its longer side."
		};
		// Enum.GetValues yields the types sorted by value, and that order is used for both the
		// info entries and the Powerup objects.
		var powerupTypes = (PowerupInfo.PowerupType[])Enum.GetValues(typeof(PowerupInfo.PowerupType));
		powerupInfo = Asset<PowerupInfo>("PowerupInfo", each => each.powerups = powerupTypes.Select(type => new PowerupInfo.PowerupEntry
		{
			powerupType = type,
			name = powerupTexts[2 * (int)type],
			description = powerupTexts[2 * (int)type + 1],
			icon = "powerup_" + type.ToString().ToLower(),
			descriptionIcon = "powerup_" + type.ToString().ToLower() + "_description"
		}).ToArray());
		var powerups = Object("Powerups");
		Add<PowerupLauncher>(powerups, launcher => launcher.powerups = powerupTypes.Select(type => Add<Powerup>(Object(type + "Powerup", powerups.transform), each =>
		{
			// Only the bomb is triggered by a pickup; every other type deals its ball to the gun.
			each.eventType = type == PowerupInfo.PowerupType.Bomb ? Powerup.EventType.Pickup : Powerup.EventType.Ball;
			each.element = new[] { powerupBalls[(int)type] };
			// Every powerup shares the same two pickups.
			each.activators = pickups;
		})).ToArray());

		// Level prefabs. Arch: around the gun, all of it in sight; zigzag: two rows; puzzle: a short arc at the top.
		var arch = new[] { XY(-2.9f, -1.8f), XY(-2.9f, 2.6f), XY(-2.6f, 4.5f), XY(0, 4.5f), XY(2.6f, 4.5f), XY(2.9f, 2.6f), XY(2.9f, 0), XY(1.4f, -1.4f) };
		// The first point lies at x = -3.9, left of the visible x range [-3.3, 3.3], so the chain
		// enters from off screen; the rows sit at about y = 4.2, 2.3 and 0.3.
		var zigzag = new[] { XY(-3.9f, 4.2f), XY(3, 4.3f), XY(3, 2.3f), XY(-2.7f, 2.3f), XY(-2.7f, 0.3f), XY(1.8f, 0.3f) };
		// Level1 and Level4 are built from the same arch points but are separate prefabs.
		var archLevel = LevelPrefab<GAGameplayController>("Level1", arch);
		var zigzagLevel = LevelPrefab<GAGameplayController>("Level2", zigzag, (go, level) =>
		{
			var path = Add<ComplexNURBS>(Object("ObstaclePath", go.transform), each =>
			{
				each.controlPoints = new[] { XY(-2, -1.4f), XY(2, -1.4f) };
				// With two control points and degree 1, the path is the straight segment from (-2,
				// -1.4) to (2, -1.4).
				each.degree = 1;
			});
			var obstacleView = Prefab("ObstacleView");
			WorldSprite(obstacleView, "obstacle", 1.2f);
			var obstacle = Object("Obstacle", go.transform);
			obstacle.transform.rotation = Quaternion.Euler(0, 0, 90);
			Add<Obstacle>(obstacle, each =>
			{
				each.collider = Add<SimpleCapsuleCollider>(obstacle, collider =>
				{
					collider.radius = 0.25f;
					collider.height = 1.2f;
				});
				each.view = obstacleView;
			});
			// Back and forth along the path, four seconds each way.
			Add<ObstacleMover>(obstacle, each =>
			{
				each.movementCurve = path;
				// Keys at t = 0, 4, 8, ... 600 with values 0, 1, 0, ...: at t = 4 the obstacle is
				// at the path's end, and at t = 8 it is back at the start, over 150 legs.
				each.movementTimeCurve = new AnimationCurve(Enumerable.Range(0, 151).Select(i => new Keyframe(4 * i, i % 2)).ToArray());
			});
			var bumper = Object("Bumper", go.transform);
			// The position is set before WorldSprite so the sprite's bounds are centred at (2,
			// -1).
			bumper.transform.position = XY(2, -1);
			bumper.transform.rotation = Quaternion.Euler(0, 0, 30);
			WorldSprite(bumper, "bumper", 0.8f);
			Add<SimpleCapsuleCollider>(bumper, each =>
			{
				each.radius = 0.4f;
				each.height = 0.8f;
			});
			var creature = Prefab("Creature");
			WorldSprite(creature, "creature", 1.4f);
			Add<ObstructingCreatureController>(go, each =>
			{
				each.level = level;
				// The creature controller sits on the level object and is handed that level, like
				// the gun components.
				each.spawnInterval = 15;
				each.creaturePrefab = creature;
			});
		});
		var puzzleLevel = LevelPrefab<GAPuzzleGameplayController>("Level3", new[] { XY(-3.2f, 3), XY(-1, 3.8f), XY(1, 3.8f), XY(3.2f, 3) }, (go, level) =>
		{
			BallSequenceElement r = balls[SpriteType.Red], g = balls[SpriteType.Green], b = balls[SpriteType.Blue], y = balls[SpriteType.Yellow];
			// The overrides replace the loader's default random providers for this level only: the
			// curve is dealt [r r g g] then [y y b b r r], and the gun [r g] then [b y r].
			level.overrideBallSequenceProvider = Add<BallBatchProvider>(Object("CurveBatches", go.transform), each =>
				each.presetsInfo = BallPresets("PuzzleCurve", new[] { r, r, g, g }, new[] { y, y, b, b, r, r }));
			level.overrideGunProvider = Add<BallBatchProvider>(Object("GunBatches", go.transform), each =>
				each.presetsInfo = BallPresets("PuzzleGun", new[] { r, g }, new[] { b, y, r }));
		});
		var recipeLevel = LevelPrefab<GARecipeGameplayController>("Level4", arch);

		// Level infos.
		var curveInfo = Asset<CurveInfo>("CurveInfo", each =>
		{
			// Rollback slows with easing from 6 at t = 0 to 2 at t = 1, while reconnection speeds
			// up linearly from 2 to 8.
			each.rollbackCurveSpeed = AnimationCurve.EaseInOut(0, 6, 1, 2);
			each.pushAwaySpeedCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);
			each.reconnectionSpeedCurve = AnimationCurve.Linear(0, 2, 1, 8);
		});
		Func<string, BallSequenceElement[], RandomBallGeneratorInfo> generator = (name, prefabs) => Asset<RandomBallGeneratorInfo>(name, each => each.balls = prefabs);
		// fourColours holds red, green, blue and yellow; fiveColours adds purple.
		var fourColours = generator("FourColours", BallColours.Take(4).Select(colour => balls[colour]).ToArray());
		var fiveColours = generator("FiveColours", BallColours.Take(5).Select(colour => balls[colour]).ToArray());
		// Shared score-level setup: the curve and the gun draw from the same colours, and stars
		// come at 3000, 6000 and 9000 points.
		Func<string, DefaultLevelInfo.FinishingCondition, Level, RandomBallGeneratorInfo, DefaultLevelInfo> scoreLevel = (name, condition, prefab, colours) =>
			LevelInfoAsset<DefaultLevelInfo>(name, prefab, curveInfo, background, each =>
			{
				each.finishingCondition = condition;
				each.ballSkinInfo = skin;
				// A chained assignment: both generators get the same asset.
				each.ballGeneratorInfo = each.gunBallGeneratorInfo = colours;
				each.timeLimit = 40;
				each.ballLimit = 30;
				each.oneStar = 3000;
				each.twoStars = 6000;
				each.threeStars = 9000;
			});
		var level1 = scoreLevel("Level1", DefaultLevelInfo.FinishingCondition.Count, archLevel, fourColours);
		level1.tutorialInfos = new[]
		{
			TutorialPage("TutorialShoot", "Shoot", "Tap to shoot", "Tap the screen to shoot the gun's ball. Three or more of a colour vanish."),
			TutorialPage("TutorialSwap", "Swap", "Tap the gun", "Tap the gun to swap its ball with the next one, or a ring to move the gun there.")
		};
		// The order of Add calls is the order of the levels list.
		levels.Add(level1);
		levels.Add(scoreLevel("Level2", DefaultLevelInfo.FinishingCondition.Timer, zigzagLevel, fiveColours));
		levels.Add(LevelInfoAsset<PuzzleLevelInfo>("Level3", puzzleLevel, curveInfo, background, each =>
		{
			each.ballSkinInfo = skin;
			// The puzzle starts with a batch of 4 and allows no powerups at all (an empty list)
			// and only two boosters.
			each.startBatchSize = 4;
			each.allowedPowerupTypes = new List<PowerupInfo.PowerupType>();
			each.allowedBoosterTypes = new List<BoosterType> { BoosterType.Rollback, BoosterType.Freeze };
		}));
		levels.Add(LevelInfoAsset<RecipeLevelInfo>("Level4", recipeLevel, curveInfo, background, each =>
		{
			each.levelRecipeInfo = Asset<RecipeInfo>("Recipe", recipe => recipe.recipe = new[] { balls[SpriteType.Red], balls[SpriteType.Green] });
			each.finishingCondition = RecipeLevelInfo.FinishingCondition.LimitedPlates;
			each.ballSkinInfo = skin;
			each.plateSkinInfo = Asset<PlateSkinInfo>("PlateSkin", plates => plates.sprites = new[] { plate.skinnableSprite.GetRenderer().sprite });
			// The plate is mixed into the curve's balls but left out of the gun's, so plates can
			// only arrive along the curve.
			each.ballGeneratorInfo = generator("RecipeCurve", new[] { balls[SpriteType.Red], balls[SpriteType.Green], balls[SpriteType.Blue], plate });
			each.gunBallGeneratorInfo = generator("RecipeGun", new[] { balls[SpriteType.Red], balls[SpriteType.Green], balls[SpriteType.Blue] });
			// Stars count plates out of the limit of 4, so three stars need all four.
			each.plateLimit = 4;
			each.oneStar = 2;
			each.twoStars = 3;
			each.threeStars = 4;
		}));
		// The gate is never played (no level prefab): its window only says it is locked.
		levels.Add(LevelInfoAsset<LockedGateLevelInfo>("Level5", null, curveInfo, background, each => { }));
		// level6a and level6b are not added to levels on their own; they are reachable only
		// through Level6's entries.
		var level6a = scoreLevel("Level6a", DefaultLevelInfo.FinishingCondition.Count, archLevel, fiveColours);
		// These overrides run after scoreLevel returns, so they replace its values and
		// LevelInfoAsset's default ball speed of 0.5.
		level6a.ballLimit = 40;
		level6a.ballSpeed = 0.6f;
		var level6b = scoreLevel("Level6b", DefaultLevelInfo.FinishingCondition.Timer, zigzagLevel, fourColours);
		level6b.timeLimit = 60;
		level6b.showNextBallPreview = false;
		// The second entry requires 3 and the first requires nothing.
		levels.Add(LevelInfoAsset<MultipleLevelInfo>("Level6", null, curveInfo, background, each => each.entries = new[]
		{
			new MultipleLevelInfo.LevelInfoEntry { levelInfo = level6a, amountRequired = 0 },
			new MultipleLevelInfo.LevelInfoEntry { levelInfo = level6b, amountRequired = 3 }
		}));
	}

	static Vector3 XY(float x, float y)
	{
		// z is always 0, so everything lies in the camera's 2D plane.
		return new Vector3(x, y, 0);
	}

	/// <summary>A placeholder sprite on go, size world units wide, centred on it.</summary>
	static SpriteRenderer WorldSprite(GameObject go, string sprite, float size)
	{
		// The bounds are a size x size square around the object's position at this moment, so
		// callers set the position first.
		return Add<SpriteRenderer>(go, each =>
		{
			each.sprite = BlankSprite(sprite);
			each.bounds = new Bounds(go.transform.position, new Vector3(size, size, 0));
		});
	}

	/// <summary>A chain element prefab: the element, its sphere, its skinnable sprite; balls get a shine for hints.</summary>
	T BallPrefab<T>(string name, SpriteType type, string sprite = null) where T : BallSequenceElement
	{
		// Builds one chain element. Without an explicit sprite, the name comes from the type, e.g.
		// Red gives "ball_red"; the sprite is 0.6 wide to match the 0.3 collider.
		var go = Prefab(name);
		var element = Add<T>(go);
		Add<SimpleSphereCollider>(go, each => each.radius = BallRadius);
		var view = WorldSprite(go, sprite ?? "ball_" + type.ToString().ToLower(), 2 * BallRadius);
		Add<SkinnableSprite>(go, each =>
		{
			each.spriteType = type;
			SetPrivate(each, "spriteRenderer", view);
		});
		if (element is Ball)
		{
			var shine = Object("Shine", go.transform);
			WorldSprite(shine, "ball_shine", 2 * BallRadius);
			Add<SpecularScroll>(shine, each =>
			{
				each.ball = element as Ball;
				each.timeCurve = AnimationCurve.Linear(0, 0, 1, 1);
			});
		}
		return element;
	}

	/// <summary>
	/// The name comes from the type, e.g. Freeze gives "FreezeBooster"; addAction runs after the
	/// Booster component exists and adds the booster's GameAction on the same object.
	/// </summary>
	Booster BoosterPrefab(BoosterType type, Action<GameObject> addAction)
	{
		var go = Prefab(type + "Booster");
		var booster = Add<Booster>(go, each => each.boosterType = type);
		addAction(go);
		return booster;
	}

	/// <summary>The provider of a ball booster: one batch of its special balls, enabled by the booster's action.</summary>
	static BallBatchProvider BoosterBalls(GameObject go, params BallSequenceElement[] balls)
	{
		// The preset asset is named after the object, e.g. "LaserBooster" + "Balls"; all given
		// balls form one batch.
		return Add<BallBatchProvider>(go, each =>
		{
			each.presetsInfo = BallPresets(go.name + "Balls", balls);
			each.enabled = false;
		});
	}

	static PresetsInfo BallPresets(string name, params BallSequenceElement[][] batches)
	{
		// Each inner array becomes one PresetInfo, in the given order.
		return Asset<PresetsInfo>(name, each => each.presetsInfos = batches.Select(batch => new PresetsInfo.PresetInfo { elements = batch.ToList() }).ToArray());
	}

	static TutorialInfo TutorialPage(string name, string header, string caption, string description)
	{
		return Asset<TutorialInfo>(name, each =>
		{
			each.header = header;
			each.caption = caption;
			each.description = description;
			// A blank 64 x 64 texture fills the picture slot.
			each.picture = new Texture2D(64, 64);
		});
	}

	static T LevelInfoAsset<T>(string name, Level prefab, CurveInfo curveInfo, GameObject background, Action<T> setup) where T : LevelInfo
	{
		return Asset<T>(name, each =>
		{
			// The asset's id in the project, fixed per asset.
			each.guid = new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(name))).ToString("N");
			each.levelPrefab = prefab;
			each.curveInfo = curveInfo;
			each.backgroundPrefab = background;
			each.ballSpeed = 0.5f;
			// One ball diameter (0.6), so spawned balls sit edge to edge.
			each.spawnInterval = 2 * BallRadius;
			each.startBatchDuration = 3;
			each.firstCompletionReward = 50;
			// setup runs last, so any value it sets overrides the defaults above.
			setup(each);
		});
	}

	/// <summary>
	/// A level prefab: the Level with its game action chain (first batch, then the mode's controller), the gun on the
	/// middle of three anchors, the background loader, the curve with its sequence, a fade at the hole and (but in
	/// puzzles) the freeze's remove-similar hit behaviour. extras adds the level's own objects.
	/// </summary>
	Level LevelPrefab<TMode>(string name, Vector3[] points, Action<GameObject, Level> extras = null) where TMode : GameAction
	{
		var go = Prefab(name);
		var level = Add<Level>(go);
		// The x values 0, -2.2 and 2.2 give GunAnchor1 in the middle, GunAnchor2 on the left and
		// GunAnchor3 on the right, all at the gun's height y = -4.
		var anchors = new[] { 0, -2.2f, 2.2f }.Select((x, i) =>
		{
			var each = Object("GunAnchor" + (i + 1), go.transform).transform;
			each.position = XY(x, -4);
			return each;
		}).ToArray();
		// The anchors' input areas come before the gun's, so a tap on the gun swaps and a tap on another anchor moves it.
		Add<LevelGunAnchorController>(go, each =>
		{
			each.level = level;
			each.anchors = anchors;
			each.anchorPrefab = gunAnchorPrefab;
		});
		Add<LevelGunInstantiate>(go, each =>
		{
			each.level = level;
			// anchors[0] is the middle anchor at x = 0.
			each.gunAnchor = anchors[0];
			each.gunPrefab = gunPrefab;
		});
		Add<LevelBackgroundLoader>(go, each => each.level = level);
		Add<SetSpriteRenderBias>(go);
		// The chain first spawns the starting batch, then hands over to the mode's controller.
		var chain = Add<GameActionExecutionChain>(go, each => each.actions = new GameAction[] { Add<GASpawnFirstBatch>(go), Add<TMode>(go) });
		Add<GAExecutionChainStarter>(go, each => SetPrivate(each, "executionChain", chain));
		// The hints go with the level: a level left without finishing its game takes them along.
		Add<BallHintController>(go);

		var curveObject = Object("Curve", go.transform);
		var curve = Add<ComplexNURBS>(curveObject, each => each.controlPoints = points);
		Add<SplinePerformanceTest>(curveObject, each => each.curve = curve);
		var fade = Add<AlphaModifyTrigger>(Object("Fade", curveObject.transform), each =>
		{
			each.curve = curve;
			// The fade covers the last ball diameter before the hole: for a curve of length 20,
			// the range is [19.4, 20].
			each.range = new Vector2(curve.length - 2 * BallRadius, curve.length);
		});
		var sequence = Add<BallSequence>(curveObject, each =>
		{
			SetPrivate(each, "curve", curve);
			// The fade is the sequence's only trigger.
			SetPrivate(each, "triggers", new TriggerBase[] { fade });
		});
		if (typeof(TMode) != typeof(GAPuzzleGameplayController))
		{
			Add<HitBehaviourSwitcher>(curveObject, each =>
			{
				each.owner = sequence;
				each.frozenBehaviour = Add<RemoveSimilarHitBehaviour>(curveObject);
			});
		}
		var hole = Object("Hole", go.transform);
		// The hole stands at the curve's end, at distance = length.
		hole.transform.position = curve.CalculatePointByDistance(curve.length);
		Add<ObstacleSpawner>(hole, each => each.prefab = holeView);
		var animator = Add<Animator>(hole);
		Add<LevelVisualsEndpoint>(hole, each =>
		{
			each.Setup(sequence);
			SetPrivate(each, "animators", new[] { animator });
		});
		if (extras != null)
		{
			// extras runs last, so the level's own objects can use the finished Level and the
			// children already made.
			extras(go, level);
		}
		return level;
	}
}
