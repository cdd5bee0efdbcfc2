using System;
using UnityEngine;

/// <summary>
/// On login loads the remote progress, schedules UISavedGameConflictScreen when it differs from
/// the local one, then raises Ready.
/// </summary>
public class RemoteDataStorage : MonoBehaviour {
	public static event Action Ready;
}
