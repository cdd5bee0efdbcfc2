/*
 * Scrolls the level map vertically by moving this transform. Dragging on a UI panel moves it
 * directly, and the last drag delta becomes an impulse that Update applies and damps. Every
 * position change moves the buttons container to follow the first map point on screen. The scroll
 * limits are set once the level curve is built, and appearing snaps to the last played level.
 */
using System.Linq;
using UnityEngine;
using System.Monads;

public class MapScroll : WindowEventListener {
	public Map map;
	public MapViewBuilder mapViewBuilder;
	public PlayerData playerData;
	public dfControl scrollPanel;
	public dfControl mapButtonsContainer;

	public float impulse;



	public float friction = 0.8f;



	public float topPadding = 10;
	public float bottomPadding = 10;

	public float scaleValue = 0.01f;


	bool isDragging = false;
	float minY;
	float maxY;
	float lastSpeed;
	Vector2 oldPosition;

	Vector3 mapButtonsContainerOffset;

	public void UpdatePositionToLevel() {
		UpdatePosition(playerData.GetLastPlayedLevel());
	}

	public void NotifyLevelCurveBuilt() {
		// Records the first button's offset from its container, so UpdatePosition can keep that
		// button on the first map point.
		mapButtonsContainerOffset = mapButtonsContainer.Controls[0].transform.position - mapButtonsContainer.transform.position;

		var points = map.GetMapPoints();

		if(points == null) {
			return;
		}
		
		var mainCamera = Camera.main;
		// Keeps only the nearly horizontal top and bottom frustum planes and takes the larger
		// camera distance to them. That distance then shrinks the bounds-based scroll range at
		// both ends.
		var planes = GeometryUtility.CalculateFrustumPlanes(mainCamera).Where(each => Vector3.Dot(each.normal, Vector3.up).Abs() > 0.99f);
		var distance = planes.Select(each => each.GetDistanceToPoint(mainCamera.transform.position)).Aggregate(Mathf.Max);

		var bounds = mapViewBuilder.bounds;
		bounds.center -= mapViewBuilder.transform.position;

		maxY = -bounds.min.y - distance;
		minY = -bounds.max.y + distance;

		UpdatePositionToLevel();
	}

	public override void OnWillAppear() {
		UpdatePositionToLevel();
	}

	void OnEnable() {
		scrollPanel.MouseDown += OnMouseDown;
		scrollPanel.MouseUp += OnMouseUp;
		scrollPanel.MouseMove += OnMouseMove;

		impulse = 0;
	}

	void OnDisable() {
		scrollPanel.MouseDown -= OnMouseDown;
		scrollPanel.MouseUp -= OnMouseUp;
		scrollPanel.MouseMove -= OnMouseMove;
	}

	void Update() {
		// Framerate-independent decay. With friction 0.8 at 60 fps, the impulse shrinks by about
		// 1.3% per frame, and it is zeroed below 0.0001.
		impulse -= impulse * friction * Time.unscaledDeltaTime;

		if(impulse.Abs() < 0.0001) {
			impulse = 0;
		}

		var desiredY = transform.position.y + impulse;

		var newPos = transform.position;
		newPos.y = desiredY.Clamped(minY-bottomPadding, maxY+topPadding);

		UpdatePosition(newPos);
	}

	void OnMouseMove(dfControl control, dfMouseEventArgs mouseEvent) {
		if(isDragging) {
			var newPosition = (Vector2)Camera.main.ScreenToWorldPoint(mouseEvent.Position);
			OnScrollPositionChanged(control, newPosition - oldPosition);
			oldPosition = newPosition;
		}
	}

	void OnMouseUp(dfControl control, dfMouseEventArgs mouseEvent) {
		isDragging = false;
		impulse = lastSpeed;
	}

	void OnMouseDown(dfControl control, dfMouseEventArgs mouseEvent) {
		isDragging = true;
		oldPosition = (Vector2)Camera.main.ScreenToWorldPoint(mouseEvent.Position);
		impulse = 0;
		lastSpeed = 0;
	}

	void OnScrollPositionChanged(dfControl control, Vector2 value) {
		var desiredY = transform.position.y + value.y;

		var newPos = transform.position;
		newPos.y = desiredY.Clamped(minY-bottomPadding, maxY+topPadding);

		UpdatePosition(newPos);

		lastSpeed = value.y;
	}

	void UpdatePosition(int pointIndex) {
		var mapPoints = map.GetMapPoints();

		if(mapPoints == null) {
			return;
		}
		
		var target = mapPoints.ElementAt(pointIndex.Clamped(0, mapPoints.Count()-1)).transform.position;

		// Sets the position from the point's height relative to this transform, then calls Update
		// so the result is clamped into the scroll range.
		UpdatePosition(Vector3.down * (target.y-transform.position.y));
		Update();
	}

	void UpdatePosition(Vector3 newPosition) {
		transform.position = newPosition;

		// Maps the first map point from the main camera's viewport into the UI camera's world
		// space and flattens z.
		var buttonPos = mapButtonsContainer.GetCamera().ViewportToWorldPoint(Camera.main.WorldToViewportPoint(map.GetMapPoints().ElementAt(0).transform.position));
		buttonPos.z = 0;

		mapButtonsContainer.transform.position = buttonPos - mapButtonsContainerOffset;
	}
}
