/*
 * Static avatar sprites shared by all code: 15 friend slots and the user's own.
 */
using UnityEngine;

public class CGameState : MonoBehaviour
{
    public static Sprite[] friendAvatars = new Sprite[15];
    public static Sprite userAvatar = null;
}
