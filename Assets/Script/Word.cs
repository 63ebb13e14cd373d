/*
 * Holds one answer, whether it has been found, and its cells.
 */
using UnityEngine;
using System.Collections.Generic;

public class Word
{
    public bool hasFind;
    public string answer;
    public List<Cell> cellList = new List<Cell>();
}
