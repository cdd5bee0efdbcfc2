/*
 * Periodically blocks the level's gun with a creature that must be tapped away. A coroutine waits
 * the spawn interval, spawns the creature at the gun, registers its renderer bounds as a tap area
 * and disables the gun. It then polls each frame until OnClick has counted enough taps, restores
 * the gun and removes the creature.
 */
using UnityEngine;
using System.Collections;

public class ObstructingCreatureController : MonoBehaviour {
	public Level level;

	public float spawnInterval = 1;

	public int targetTapCount = 3;
	int tapCount;

	public GameObject creaturePrefab;

	GameObject creatureInstance;

	InputAreaManager inputAreaManager;

	void Reset() {
		level = GetComponent<Level>();
	}

	IEnumerator Start() {
		inputAreaManager = FindObjectOfType<InputAreaManager>();

		while(true) {
			yield return new WaitForSeconds(spawnInterval);

			creatureInstance = Instantiate(creaturePrefab) as GameObject;
			creatureInstance.transform.position = level.gun.transform.position;

			inputAreaManager.RegisterArea(creatureInstance.renderer.bounds, OnClick);

			level.gun.SetActive(false);

			tapCount = 0;
			while(tapCount < targetTapCount) {
				yield return null;
			}

			level.gun.SetActive(true);
			inputAreaManager.UnregisterArea(creatureInstance.renderer.bounds);
			Destroy(creatureInstance);
		}
	}

	void OnDestroy() {
		if(creatureInstance != null) {
			// Unregisters with the same bounds used at registration, so a creature still alive on
			// destroy is cleaned up.
			inputAreaManager.UnregisterArea(creatureInstance.renderer.bounds);
			Destroy(creatureInstance);
		}
	}

	void OnClick(Bounds bounds) {
		++tapCount;
	}
}
