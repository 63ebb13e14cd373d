/*
 * Exposes an icon sprite array through a static instance set in Awake.
 */
using UnityEngine;

public class IconPool : MonoBehaviour
{
    public static IconPool instance;
    public Sprite[] IconList;

    void Awake()
    {
        instance = this;
    }

}
