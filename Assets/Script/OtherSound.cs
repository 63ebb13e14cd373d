/*
 * Holds a list of audio clips set in the inspector and a Type enum whose only value is
 * CoinCollected.
 */
using UnityEngine;
using System;

public class OtherSound : MonoBehaviour
{
    public enum Type
    {
        CoinCollected
    }

    public AudioClip[] audioClips;
}
