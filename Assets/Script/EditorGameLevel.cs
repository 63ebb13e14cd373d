/*
 * Asset holding one level's word, answers, valid words, layout and star tag.
 */
using UnityEngine;

[System.Serializable]
public class EditorGameLevel : ScriptableObject
{
    public string word;
    public string answers;
    public string validWords;
    public string answerLayout;
	public int StarTag = 0;
}
