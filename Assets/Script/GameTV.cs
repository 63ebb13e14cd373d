using UnityEngine;

/// <summary>
/// The reward-video button of the play scene; its Animator plays the appear and idle effects.
/// </summary>
public class GameTV : MonoBehaviour
{
    public Animator ani;

    public void SetAppearEffect()
    {
        ani.SetTrigger("Appear");
    }

    public void SetNormalEffect()
    {
        ani.SetTrigger("Normal");
    }
}
