/*
 * Game level data kept as a Unity ScriptableObject asset, arranged as worlds that hold sub-worlds
 * that hold levels. Lookups match each entry's own index field by linear search, not its list
 * position, so the world with index 3 can sit anywhere in worldlist. GetWorldByIndex is the
 * exception and uses list position. A lookup that finds nothing returns null, and the level count
 * then returns 0.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
[System.Serializable]
public class WordLib : ScriptableObject {
	public int wordVersion;
	public int worldCount;
	public List<string> worldName;
	public List<World> worldlist;
	/// <summary>
	/// Returns the sub-world from the first world whose index matches, or null when no world or
	/// sub-world matches.
	/// </summary>
	public SubWorld GetSubWorldByIndex(int worldIndex, int subWorldIndex)
	{
		for (int i = 0; i < worldlist.Count; i++)
		{
			if (worldlist[i].index == worldIndex )
			{
				return worldlist[i].GetSubWorldByIndex(subWorldIndex);
			}
		}
		return null;
	}
	public GameLevel GetGameLevel(int worldIndex, int subWorldIndex, int levelIndex)
	{
		SubWorld sub = GetSubWorldByIndex(worldIndex,subWorldIndex);
		return sub != null ? sub.GetGameLevel(levelIndex) : null;
	}
	public int GetWorldCount()
	{
		return worldlist.Count;
	}
	/// <summary>
	/// Sums sub-worlds across all worlds; worlds with 3 and 4 sub-worlds give 7.
	/// </summary>
	public int GetSubWorldCount()
	{
		return worldlist.Sum(t => t.subworldlist.Count);
	}
	public int GetGameLevelCount(int worldIndex, int subWorldIndex)
	{
		SubWorld sub = GetSubWorldByIndex(worldIndex, subWorldIndex);
		return sub != null ? sub.GetLevelCount() : 0;
	}
	public World GetWorldByIndex(int index)
	{
		// Takes index as a list position and returns null for any position past the end.
		return worldlist.Count <= index ? null : worldlist[index];
	}
}
[System.Serializable]
public class GameLevel
{
	public int index;
	public string word;
	public string answers;
	public string validWords;
	public string answerLayout;
	public string itemLayout;
	public int cellType;
	public int moves;
	public int StarTag;
}
[System.Serializable]
public class GameInfo
{
	public string levelName;
	public string levelCount;
	public string worldName;
	public string mapColor;
	public string MapNum;
}
[System.Serializable]
public class SubWorld
{
	public int index;
	public int cellType;
	public GameInfo gameinfo;
	/// <summary>
	/// The list starts empty, so the counts report 0 rather than failing when no levels are set.
	/// </summary>
	public List<GameLevel> gamelevellist = new List<GameLevel>();

	public int GetLevelCount() {
		return gamelevellist.Count;
	}
	public GameLevel GetGameLevel(int levelIndex) {
		for (int i = 0; i < gamelevellist.Count; i++) {
			if (gamelevellist[i].index == levelIndex) {
				return gamelevellist[i];
			}
		}
		return null;
	}
}
[System.Serializable]
public class World
{
	public int index;
	public string worldName;
	public List<SubWorld> subworldlist = new List<SubWorld> ();	
	public SubWorld GetSubWorldByIndex(int index) {
		for (int i = 0; i < subworldlist.Count; i++) {			
			if (subworldlist[i].index == index) {
				return subworldlist[i];
			}
		}
		return null;
	}
	public int GetSubWordCount() {
		return subworldlist.Count;
	}
	/// <summary>
	/// Adds up the level counts of all sub-worlds; sub-worlds with 10 and 12 levels give 22.
	/// </summary>
	public int GetLevelCount() {
		int sum = 0;
		for (int i = 0; i < subworldlist.Count; i++) {
			sum += subworldlist[i].GetLevelCount();
		}
		return sum;
	}
}
