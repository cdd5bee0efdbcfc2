/*
 * Level data that chooses a sub-level by an accumulated amount. GetEntry needs at least one entry
 * and expects the entries sorted by ascending amountRequired.
 */
using System;
using System.Linq;
using UnityEngine;

public class MultipleLevelInfo : LevelInfo
{
	[Serializable]
	public class LevelInfoEntry
  {
		public LevelInfo levelInfo;
		public int amountRequired;
	}

	public LevelInfoEntry[] entries;

	/// <summary>
	/// Keeps the last entry whose threshold is met and stops at the first unmet one. With
	/// thresholds 0, 10 and 25, an amount of 12 returns the second entry.
	/// </summary>
	public LevelInfoEntry GetEntry (int currentAmount)
	{
		var result = entries.First();

    foreach (var entry in entries)
    {
			if (currentAmount >= entry.amountRequired)
	      result = entry;
      else
        break;
	  }

		return result;
	}

  public bool HasEntry (LevelInfo levelInfo)
  {
    return entries.Any(where => where.levelInfo == levelInfo);
  }
}
