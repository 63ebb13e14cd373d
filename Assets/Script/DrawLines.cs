using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The line through the letters of a swipe or a guide. canControl says whether the player may
/// swipe at all.
/// </summary>
public class DrawLines : MonoBehaviour
{
    public bool canControl = true;
    public List<Vector2> points = new List<Vector2>();

    public void Draw(List<Vector2> points)
    {
        this.points = new List<Vector2>(points);
    }

    public void DestroyLine()
    {
        points.Clear();
    }
}
