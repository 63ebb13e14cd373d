/*
 * Asset holding a level's name, count and world name as strings.
 */
using UnityEngine;

[System.Serializable]
public class EditorGameInfo : ScriptableObject
{
    public string levelName;
    public string levelCount;
	public string worldName;
}
