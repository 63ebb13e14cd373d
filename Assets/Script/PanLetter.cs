using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One letter on FenbeTor.Pan. It passes the pointer down, enter and up on it to the pan.
/// </summary>
public class PanLetter : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    /// <summary>
    /// The letter in upper case.
    /// </summary>
    public string letter;
    public Text letterText;
    public Image selectedImage;
    /// <summary>
    /// Position of the letter in the level's word.
    /// </summary>
    public int index;
    public bool isSelected;

    private FenbeTor.Pan pan;

    public void Init(FenbeTor.Pan pan, int index, string letter)
    {
        this.pan = pan;
        this.index = index;
        this.letter = letter;
        name = "Letter" + index + "_" + letter;
        letterText.text = letter;
        SetSelected(false);
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;
        selectedImage.enabled = selected;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pan.OnLetterDown(this);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        pan.OnLetterEnter(this);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pan.OnLetterUp();
    }
}
