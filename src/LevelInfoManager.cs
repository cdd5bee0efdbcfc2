/*
 * Persistent singleton that holds the ordered level list and a set of switched-off levels. The
 * enabled levels are the list minus that set. Indices are 1-based positions among the enabled
 * levels. A level inside a MultipleLevelInfo entry takes that entry's index, which the next-level
 * lookup then uses to step past the group.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;


public class LevelInfoManager : MonoBehaviour {
	public static LevelInfoManager instance;

	[System.Serializable]
	public class LevelInfoCollection : ReorderableCollectionWrapper<LevelInfo> {}


	public List<string> levelInfoPathCollection;
	[SerializeField]
	List<LevelInfo> levels;



	public LevelInfoCollection levelInfoCollection = new LevelInfoCollection();

	HashSet<LevelInfo> skipLevelSet = new HashSet<LevelInfo>();

	void Awake() {
		instance = this;

		// Keeps the instance and its skip set across scene loads.
		DontDestroyOnLoad(this);
	}

	public bool IsLevelEnabled(LevelInfo levelInfo) {
		return !skipLevelSet.Contains(levelInfo);
	}

	public int GetLevelCount() {
		return levels.Except(skipLevelSet).Count();
	}

	public void SetLevelEnabled(LevelInfo levelInfo, bool isEnabled) {
		if(!isEnabled) {
			skipLevelSet.Add(levelInfo);
		}
		else {
			skipLevelSet.Remove(levelInfo);
		}
	}


	public LevelInfo GetNextLevelInfo(LevelInfo levelInfo) {
		// Skip(i-1).Skip(1) skips i entries of the enabled levels, which GetLevelIndex counts. For an
		// index of 3, this returns the fourth enabled level. It is null once past the end.
		return GetLevelInfos().Skip(GetLevelIndex(levelInfo)-1).Skip(1).FirstOrDefault();
	}

	/// <summary>
	/// Example: for levels A, B (skipped), C, the index of A is 1 and of C is 2. A level that is
	/// not found yields the count of enabled levels, here 2.
	/// </summary>
	public int GetLevelIndex(LevelInfo levelInfo) {
		int counter = 0;

		foreach(var each in levels) {
			if(skipLevelSet.Contains(each)) {
				continue;
			}

			counter++;

			var multipleInfo = each as MultipleLevelInfo;

			if(multipleInfo != null) {
				if(multipleInfo.entries.Select(a => a.levelInfo).Contains(levelInfo)) {
					break;
				}
			}

			if(each == levelInfo) {
				break;
			}
		}

		return counter;
	}
	public IEnumerable<LevelInfo> GetLevelInfos() {
		return levels.Except(skipLevelSet);
	}
}
