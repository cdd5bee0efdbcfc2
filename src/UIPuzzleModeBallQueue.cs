/*
 * Shows the remaining balls of a puzzle level as a row of sprites, with the first ball in its own
 * head slot. Setup stores the level and provider and subscribes to batch changes, ball inserts and
 * unowned element destroys. Each of these events rebuilds the whole view from GetRemainingBalls,
 * and OnDisable drops the subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPuzzleModeBallQueue : MonoBehaviour {

	public dfControl queueRoot;
	public dfControl queueHeadRoot;
	public dfControl splitToken;
	public dfControl ballToken;

	private PuzzleLevelInfo levelInfo;
	private BallBatchProvider ballProvider;

	private void OnDisable() {
		GlobalEvents.OnUnownedSequenceElementDestroy.Unregister(OnUnownedSequenceElementDestroy);
		GlobalEvents.OnBallInsert.Unregister(OnSequenceElementInsert);
		if (ballProvider != null) {
			ballProvider.BatchChanged -= OnRemainingBallsChange;
		} // end if
	}

	public void Setup(PuzzleLevelInfo levelInfo, BallBatchProvider ballProvider) {
		this.levelInfo = levelInfo;
		this.ballProvider = ballProvider;

		GlobalEvents.OnUnownedSequenceElementDestroy.Register(this, OnUnownedSequenceElementDestroy);
		GlobalEvents.OnBallInsert.Register(this, OnSequenceElementInsert);
		ballProvider.BatchChanged += OnRemainingBallsChange;
	        OnRemainingBallsChange(ballProvider);
	}

	private void OnSequenceElementInsert(BallSequenceElement ballSequenceElement) {
	            OnRemainingBallsChange(ballProvider);
	}

	private void OnUnownedSequenceElementDestroy(BallSequenceElement ballSequenceElement) {
	            OnRemainingBallsChange(ballProvider);
	}

	private void OnRemainingBallsChange(BallBatchProvider ballBatchProvider) {
	            UpdateQueue(ballProvider.GetRemainingBalls());
	}

    private void UpdateQueue(IEnumerable<BallSequenceElement> balls) {

		#region cleanup remove all children

        // Clean before spawn.
        // Remove all children of both queue roots.
		queueRoot
            .Controls.Select(a => a.gameObject)
            .Concat(queueHeadRoot.Controls.Select(a => a.gameObject))
            .MapImmediate(Destroy);

		#endregion cleanup

		#region spawn

		// The first ball goes to queueHeadRoot, and every later one goes to queueRoot.
		var isHeadPlaced = false;

		foreach (var ballSequenceElement in balls.Skip(0)) {

			#region instantiate ball presentation view.

			var parent = isHeadPlaced ? queueRoot : queueHeadRoot;

			//spawn ball presentation 
			var atlasSprite = levelInfo.ballSkinInfo.GetSprite(ballSequenceElement.skinnableSprite.spriteType);
			
            var ballView = parent.AddPrefabUnsafe(ballToken).GetComponentsInChildren<dfTextureSprite>(true).FirstOrDefault();

			var h = parent.Height;
			// Balls are scaled to the parent height while keeping their aspect, e.g. height 40 and
			// a 60x80 rect give scale 0.5 and size 30x40.
			var scale = parent.Height / (atlasSprite.textureRect.height);
			if (!isHeadPlaced) {
				ballView.Parent.transform.localPosition = Vector3.zero;
				ballView.transform.localPosition = Vector3.zero;
			}
			ballView.Texture = atlasSprite.texture;
			ballView.CropRect = atlasSprite.textureRect;
			ballView.CropTexture = true;
			ballView.Size = new Vector2(atlasSprite.textureRect.width * scale, h);

            // A split token follows every ball, including the head, so queueRoot starts with a
            // separator before the second ball.
            queueRoot.AddPrefabUnsafe(splitToken);

            isHeadPlaced = true;

			#endregion instantiate
		} // end of unlocked elements spawn

		// If new children are appended last, this removes the token after the final ball, e.g.
		// three balls give three tokens and two are kept.
		Destroy(queueRoot.Controls.Select(a => a.gameObject).LastOrDefault());

		#endregion spawn
	}
}
