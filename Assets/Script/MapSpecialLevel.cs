/*
 * Declares a map level type that adds nothing to MapBaseLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapSpecialLevel : MapBaseLevel
{
}
