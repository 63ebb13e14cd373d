/*
 * A dialog whose empty Start override replaces the base Start, so that setup does not run.
 */
using UnityEngine;

public class WinShareDialog:Dialog
{
    protected override void Start()
    {
        
    }
}
