using UnityEngine;

/// <summary>
/// A tutorial hint in the scene, found by GuideController through its type.
/// </summary>
public class Guide : MonoBehaviour
{
    public enum Type
    {
    }

    public Type type;
    public GameObject content;

    public void Show()
    {
        content.SetActive(true);
    }

    public void Done()
    {
        content.SetActive(false);
    }
}
