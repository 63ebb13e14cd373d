using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Makes its object clickable: a click sends OnButtonClick to the scripts on the object.
/// </summary>
public class UIButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        SendMessage("OnButtonClick");
    }
}
