using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Base of the Button* scripts: a click calls OnButtonClick, through the Button on the same object
/// when there is one, else through the pointer click itself.
/// </summary>
public class MyButton : MonoBehaviour, IPointerClickHandler
{
    private Button button;

    protected virtual void Start()
    {
        button = GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (button == null)
        {
            OnButtonClick();
        }
    }

    public virtual void OnButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }
}
