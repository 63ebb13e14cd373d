/*
 * Serializable pairing of a UI Text with the key that BasePanel.Start looks up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class MultiLanguage
{
    public Text _Text;
    public string key;
}
