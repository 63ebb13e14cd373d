using UnityEngine;

/// <summary>
/// The play scene's score: each word found is worth one point.
/// </summary>
public class ScoreComp : MonoBehaviour
{
    public void GetOneWord()
    {
        PlayerScore.GetOneWord();
    }
}
