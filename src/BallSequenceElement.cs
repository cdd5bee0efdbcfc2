using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An element of a ball chain (a ball or a plate), or a shot on its way to one. In the list
/// `previous` is the element ahead (nearer the head, greater distance) and `next` the one behind.
/// The Map* walks go that way; crossGaps also crosses disconnected gaps, includeSelf visits the
/// start element itself.
/// </summary>
public class BallSequenceElement : AObject, ICollisionListener<BallSequenceElement> {
	[SerializeField]
	private SimpleSphereCollider _sphereCollider;
	[SerializeField]
	private SkinnableSprite _skinnableSprite;

	private ComplexNURBS curve;

	public BallSequence ballSequence { get; private set; }
	public LinkedListNode<BallSequenceElement> containingNode { get; private set; }

	public BallSequenceElement previous {
		get { return null; } // TODO(impl)
	}

	public BallSequenceElement next {
		get { return null; } // TODO(impl)
	}

	public bool connectedToNext { get; set; }
	public bool connectedToPrevious { get; set; }
	public bool isOwned { get; private set; }
	public float distance { get; set; }
	public float previousDistance { get; private set; }
	public float distanceBias { get; set; }

	/// <summary>
	/// distance as a share of the curve length.
	/// </summary>
	public float distanceRate {
		get { return 0; } // TODO(impl)
	}

	public float offset { get; set; }

	public SkinnableSprite skinnableSprite { get { return _skinnableSprite; } }
	public SimpleSphereCollider sphereCollider { get { return _sphereCollider; } }
	public BallHitBehaviour hitBehaviour { get; set; }

	public void Setup(ComplexNURBS curve, BallSequence ballSequence, LinkedListNode<BallSequenceElement> node, float startingDistance, float bias, float closestDistance) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Move(float speed) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetVisible(bool isVisible) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetCollisionsActive(bool isActive) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Highlight() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void Destroy() {
		throw new NotImplementedException(); // TODO(impl)
	}

	public bool HasSameType(BallSequenceElement other) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void SetType(BallSequenceElement source) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void OnCollisionEntered(BallSequenceElement other) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void CheckForChainWithSelf(Action<BallSequenceElement[], BallSequenceElement, bool> onChain) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void MapNext(Action<BallSequenceElement> action, bool crossGaps, bool includeSelf = true) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void MapPrevious(Action<BallSequenceElement> action, bool crossGaps, bool includeSelf = true) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void MapNextWhile(Action<BallSequenceElement> action, Func<BallSequenceElement, bool> condition, bool crossGaps, bool includeSelf = true) {
		throw new NotImplementedException(); // TODO(impl)
	}

	public void MapPreviousWhile(Action<BallSequenceElement> action, Func<BallSequenceElement, bool> condition, bool crossGaps, bool includeSelf = true) {
		throw new NotImplementedException(); // TODO(impl)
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
		throw new NotImplementedException(); // TODO(impl)
	}
}
