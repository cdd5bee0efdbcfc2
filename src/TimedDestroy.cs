/*
 * Destroys its game object delay seconds after Start, counted in scaled game time.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

public class TimedDestroy : MonoBehaviour
{
    public float delay = 1.0f;

	IEnumerator Start () {
	    yield return new WaitForSeconds(delay);
        Object.Destroy(gameObject);
	}
	
}
