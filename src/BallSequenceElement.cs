using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// An element of a ball chain (a ball or a plate), or a shot on its way to one. In the list
/// `previous` is the element ahead (nearer the head, greater distance) and `next` the one behind.
/// The Map* walks go that way; crossGaps also crosses disconnected gaps, includeSelf visits the
/// start element itself (without the condition of the *While walks).
/// Geometry: `distance` is the place along the curve; the chain keeps neighbours one diameter
/// (2 × sphere radius × scale) apart in `distance - distanceBias`, so a portal that adds to both
/// moves a ball without moving its neighbours. `offset` lifts the ball off the curve along z.
/// Needs a SimpleSphereCollider and a SkinnableSprite on its object.
/// </summary>
public class BallSequenceElement : AObject, ICollisionListener<BallSequenceElement> {
	[SerializeField]
	private SimpleSphereCollider _sphereCollider;
	[SerializeField]
	private SkinnableSprite _skinnableSprite;

	private ComplexNURBS curve;
	private LevelCollisionChannels channels;
	private float diameter, grow = 1, insertTimer = -1, reconnectionTimer;
	private Vector3 insertFrom;
	private bool removed, reconnecting, joined;

	public BallSequence ballSequence { get; private set; }
	public LinkedListNode<BallSequenceElement> containingNode { get; private set; }

	public BallSequenceElement previous {
		get { return containingNode == null || containingNode.Previous == null ? null : containingNode.Previous.Value; }
	}

	public BallSequenceElement next {
		get { return containingNode == null || containingNode.Next == null ? null : containingNode.Next.Value; }
	}

	public bool connectedToNext { get; set; }
	public bool connectedToPrevious { get; set; }
	public bool isOwned { get; private set; }
	public float distance { get; set; }

	/// <summary>
	/// distance at the end of the last frame.
	/// </summary>
	public float previousDistance { get; private set; }
	public float distanceBias { get; set; }

	/// <summary>
	/// distance as a share of the curve length.
	/// </summary>
	public float distanceRate {
		get { return distance / curve.length; }
	}

	public float offset { get; set; }

	public SkinnableSprite skinnableSprite {
		get { return _skinnableSprite != null ? _skinnableSprite : (_skinnableSprite = GetComponent<SkinnableSprite>()); }
	}

	public SimpleSphereCollider sphereCollider {
		get { return _sphereCollider != null ? _sphereCollider : (_sphereCollider = GetComponent<SimpleSphereCollider>()); }
	}

	public BallHitBehaviour hitBehaviour { get; set; }

	private float chainDistance {
		get { return distance - distanceBias; }
	}

	/// <summary>
	/// Makes the element owned by the sequence at `node`. A negative closestDistance is a ball
	/// spawned at the tail (joined to the one ahead when that one is connectedToNext); otherwise
	/// the element joins by a hit and slides in from where it is, growing to its full size over
	/// the sequence's insertDuration.
	/// </summary>
	public void Setup(ComplexNURBS curve, BallSequence ballSequence, LinkedListNode<BallSequenceElement> node, float startingDistance, float bias, float closestDistance) {
		this.curve = curve;
		this.ballSequence = ballSequence;
		containingNode = node;
		distance = previousDistance = startingDistance;
		distanceBias = bias;
		diameter = 2 * sphereCollider.worldRadius;
		isOwned = true;

		if (closestDistance < 0) {
			connectedToPrevious = previous != null && previous.connectedToNext;
			connectedToNext = true;
		} else {
			grow = 0;
			insertTimer = 0;
			insertFrom = position;
		}

		if (Level.current != null)
			(channels = Level.current.collisionChannels).projectileListeners.AddLast(sphereCollider);
		Place();
	}

	/// <summary>
	/// Rolls on by speed × deltaTime, pushed on by the element behind when they are connected or
	/// touch (touching connects them).
	/// </summary>
	public void Move(float speed) {
		if (removed)
			return;
		distance += speed * Time.deltaTime;
		if (next != null)
			Push(next, this);
	}

	public void SetVisible(bool isVisible) {
		skinnableSprite.isVisible = isVisible;
	}

	public void SetCollisionsActive(bool isActive) {
		sphereCollider.enabled = isActive;
	}

	/// <summary>
	/// A short shine: the SpecularScroll under the element, if it has one.
	/// </summary>
	public void Highlight() {
		var specularScroll = GetComponentInChildren<SpecularScroll>();
		if (specularScroll != null)
			specularScroll.Activate();
	}

	/// <summary>
	/// Removes the element: an owned one raises OnSequenceElementDestroy and leaves its chain.
	/// </summary>
	public void Destroy() {
		if (removed)
			return;
		removed = true;
		if (isOwned)
			GlobalEvents.OnSequenceElementDestroy.Call(this);
		Unlink();
		Destroy(gameObject);
	}

	/// <summary>
	/// The owned ones go to OnSequenceElementsDestroyedByPowerup, then are destroyed.
	/// </summary>
	public static void DestroyByPowerup(IEnumerable<BallSequenceElement> elements) {
		var hit = elements.Where(each => each != null && each.isOwned).ToList();
		if (hit.Count > 0)
			GlobalEvents.OnSequenceElementsDestroyedByPowerup.Call(hit);
		hit.ForEach(each => each.Destroy());
	}

	/// <summary>
	/// Plates never match.
	/// </summary>
	public bool HasSameType(BallSequenceElement other) {
		return other != null && !(this is Plate) && !(other is Plate) && skinnableSprite.Compare(other.skinnableSprite);
	}

	public void SetType(BallSequenceElement source) {
		skinnableSprite.CopyType(source.skinnableSprite);
	}

	/// <summary>
	/// A shot (unowned) meeting an owned element hands itself to that element.
	/// </summary>
	public void OnCollisionEntered(BallSequenceElement other) {
		if (!isOwned && !removed && other != null && other.isOwned && !other.removed)
			other.OnShotHit(this);
	}

	/// <summary>
	/// The run of connected elements of this one's type through it, head first, goes to onChain
	/// with this element as pivot and whether it is long enough; a long enough run is destroyed
	/// after that.
	/// </summary>
	public void CheckForChainWithSelf(Action<BallSequenceElement[], BallSequenceElement, bool> onChain) {
		if (removed || !isOwned)
			return;
		var run = new List<BallSequenceElement>();
		MapPreviousWhile(run.Add, HasSameType, false);
		run.Reverse();
		MapNextWhile(run.Add, HasSameType, false, false);

		bool formed = run.Count >= ballSequence.mininumIdenticalBallsChain;
		onChain(run.ToArray(), this, formed);
		if (formed)
			run.ForEach(each => each.Destroy());
	}

	public void MapNext(Action<BallSequenceElement> action, bool crossGaps, bool includeSelf = true) {
		Walk(action, null, crossGaps, includeSelf, false);
	}

	public void MapPrevious(Action<BallSequenceElement> action, bool crossGaps, bool includeSelf = true) {
		Walk(action, null, crossGaps, includeSelf, true);
	}

	public void MapNextWhile(Action<BallSequenceElement> action, Func<BallSequenceElement, bool> condition, bool crossGaps, bool includeSelf = true) {
		Walk(action, condition, crossGaps, includeSelf, false);
	}

	public void MapPreviousWhile(Action<BallSequenceElement> action, Func<BallSequenceElement, bool> condition, bool crossGaps, bool includeSelf = true) {
		Walk(action, condition, crossGaps, includeSelf, true);
	}

	/// <summary>
	/// The mover component Gun adds when it shoots this element.
	/// </summary>
	public virtual Type GetMoverType() {
		return typeof(BallMover);
	}

	/// <summary>
	/// Called when the element joins a chain, before the chain check.
	/// </summary>
	protected virtual void OnChain() {}

	/// <summary>
	/// Runs after the element was inserted into a chain: checks the run through it.
	/// </summary>
	public virtual void OnInsert() {
		CheckForChainWithSelf(GlobalEvents.OnBallChainComplete.Call);
	}

	/// <summary>
	/// This owned element was hit by a shot: its hitBehaviour reacts first; a shot that is still
	/// unowned then goes in beside it, ahead or behind by where it is along the curve.
	/// </summary>
	protected virtual void OnShotHit(BallSequenceElement shot) {
		if (hitBehaviour != null)
			hitBehaviour.OnHit(this, shot);
		if (shot.removed || shot.isOwned || removed)
			return;

		Vector3 tangent = curve.CalculatePointByDistance(distance + 0.01f) - curve.CalculatePointByDistance(distance - 0.01f);
		bool ahead = Vector2.Dot(shot.position - position, tangent) > 0;
		bool wasConnected = ahead ? connectedToPrevious : connectedToNext;
		var node = ahead ? containingNode.List.AddBefore(containingNode, shot) : containingNode.List.AddAfter(containingNode, shot);

		shot.Setup(curve, ballSequence, node, distance + (ahead ? diameter : -diameter) / 2, distanceBias, 0);
		shot.connectedToNext = ahead || wasConnected;
		shot.connectedToPrevious = !ahead || wasConnected;
		if (shot.previous != null)
			shot.previous.connectedToNext = shot.connectedToPrevious;
		if (shot.next != null)
			shot.next.connectedToPrevious = shot.connectedToNext;
		GlobalEvents.OnBallInsert.Call(shot);
	}

	/// <summary>
	/// Raises OnSequenceElementSpawn (owned for a curve ball, not for a gun ball), then takes the
	/// current level's ball skin.
	/// </summary>
	void Start() {
		GlobalEvents.OnSequenceElementSpawn.Call(this);
		LevelInfo levelInfo = LevelLoader.currentLevelInfo;
		BallSkinInfo skin = levelInfo is DefaultLevelInfo ? ((DefaultLevelInfo)levelInfo).ballSkinInfo
			: levelInfo is PuzzleLevelInfo ? ((PuzzleLevelInfo)levelInfo).ballSkinInfo
			: levelInfo is RecipeLevelInfo ? ((RecipeLevelInfo)levelInfo).ballSkinInfo : null;
		if (skin != null && !(this is Plate))
			skinnableSprite.Setup(skin);
	}

	void Update() {
		if (!isOwned || removed) {
			// A homing shot has no hit test of its own.
			var homing = removed ? null : GetComponent<HomingBallMover>();
			if (homing != null && homing.enabled)
				Level.current.collisionChannels.HitContinuous(this);
			return;
		}

		// Inserted: grows to full size over insertDuration (pushAwaySpeedCurve), pushing the ones ahead.
		if (insertTimer >= 0) {
			insertTimer += Time.deltaTime;
			float progress = ballSequence.insertDuration > 0 ? insertTimer / ballSequence.insertDuration : 1;
			grow = progress >= 1 ? 1 : Mathf.Clamp01(Evaluate(ballSequence.levelInfo.pushAwaySpeedCurve, progress, progress));
			Push(next != null && connectedToNext ? next : this);
			if (progress >= 1) {
				insertTimer = -1;
				OnChain();
				if (!removed)
					OnInsert();
				if (removed)
					return;
			}
		}

		// A gap left by a removal between two of a type: this group rolls back to close it.
		BallSequenceElement behind = next;
		if (reconnecting && behind != null && !connectedToNext && HasSameType(behind)) {
			float time = (reconnectionTimer += Time.deltaTime) - ballSequence.levelInfo.reconnectionDelay;
			if (time > 0) {
				float step = Mathf.Max(Evaluate(ballSequence.levelInfo.reconnectionSpeedCurve, time, 0), ballSequence.ballSpeed) * Time.deltaTime;
				MapPrevious(each => each.distance -= step, false);
				Push(behind);
			}
		} else {
			reconnecting = false;
			reconnectionTimer = 0;
		}
	}

	void LateUpdate() {
		if (!isOwned || removed)
			return;
		if (joined) {
			joined = false;
			CheckForChainWithSelf(GlobalEvents.OnReconnectedBallChainComplete.Call);
			if (removed)
				return;
		}
		if (distance >= curve.length) {
			ReachEnd();
			return;
		}
		Push(this);
		previousDistance = distance;
		Place();
	}

	void OnDestroy() {
		if (containingNode != null && containingNode.List != null)
			containingNode.List.Remove(containingNode);
		if (channels != null)
			channels.projectileListeners.Remove(_sphereCollider);
	}

	void ReachEnd() {
		GlobalEvents.OnElementReachEnd.Call(this);
		var plate = this as Plate;
		if (plate != null)
			(plate.isComplete ? GlobalEvents.OnCompletePlateReachEnd : GlobalEvents.OnIncompletePlateReachEnd).Call(plate);
		removed = true;
		Unlink();
		Destroy(gameObject);
	}

	/// <summary>
	/// Leaves the chain: the neighbours are no longer connected; when they have the same type the
	/// one ahead will roll back to reconnect.
	/// </summary>
	void Unlink() {
		if (containingNode == null)
			return;
		BallSequenceElement ahead = previous, behind = next;
		if (ahead != null)
			ahead.connectedToNext = false;
		if (behind != null)
			behind.connectedToPrevious = false;
		if (ahead != null && ahead.HasSameType(behind))
			ahead.reconnecting = true;
		OnDestroy();
		containingNode = null;
		channels = null;
	}

	void Place() {
		Vector3 point = curve.CalculatePointByDistance(distance) + Vector3.forward * offset;
		position = insertTimer >= 0 && ballSequence.insertDuration > 0 ? Vector3.Lerp(insertFrom, point, insertTimer / ballSequence.insertDuration) : point;
	}

	void Walk(Action<BallSequenceElement> action, Func<BallSequenceElement, bool> condition, bool crossGaps, bool includeSelf, bool towardsHead) {
		for (BallSequenceElement each = this; each != null; ) {
			// Taken before the action, so a walk that moves elements is not carried into a group they join.
			BallSequenceElement following = (crossGaps || (towardsHead ? each.connectedToPrevious : each.connectedToNext)) ? (towardsHead ? each.previous : each.next) : null;
			if (each != this || includeSelf)
				action(each);
			each = following != null && (condition == null || condition(following)) ? following : null;
		}
	}

	/// <summary>
	/// Pushes the elements ahead of `from` on as far as they overlap.
	/// </summary>
	static void Push(BallSequenceElement from) {
		for (BallSequenceElement each = from; each.previous != null && Push(each, each.previous); each = each.previous) {}
	}

	/// <summary>
	/// Keeps `ahead` at least one spacing in front of `behind` when they are connected or touch;
	/// touching connects them (and a pair of one type is then checked as a reconnection).
	/// </summary>
	static bool Push(BallSequenceElement behind, BallSequenceElement ahead) {
		float gap = ahead.chainDistance - behind.chainDistance - (behind.diameter * behind.grow + ahead.diameter * ahead.grow) / 2;
		if (!behind.connectedToPrevious) {
			if (gap > 0.001f)
				return false;
			behind.connectedToPrevious = ahead.connectedToNext = true;
			ahead.joined = ahead.HasSameType(behind);
		}
		if (gap >= 0)
			return false;
		ahead.distance -= gap;
		return true;
	}

	static float Evaluate(AnimationCurve animationCurve, float time, float fallback) {
		return animationCurve != null && animationCurve.length > 0 ? animationCurve.Evaluate(time) : fallback;
	}
}
