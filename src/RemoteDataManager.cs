/*
 * Abstract base for remote save and level-progress services, exposing the most recently awakened
 * instance through a static property. Subclasses implement saving, loading and friends' level
 * lookup; an Awake override that skips base leaves instance unset.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

public abstract class RemoteDataManager : MonoBehaviour
{
	public static RemoteDataManager instance{get;protected set;}

	protected virtual void Awake()
	{
		instance = this;
	}

	public abstract void Save(PlayerData.DataStorage dataStorage);

	public abstract void Load(Action<PlayerData.DataStorage> callback);

	public abstract void SetLevelProgress(int level);

	public abstract void GetLevelProgresses(IEnumerable<string> userIds, Action<IDictionary<string, int>> callback);
}
