/*
 * Hooks itself to a Button on the same object in Start. On click it plays the default button sound
 * and sets the user guide to the None type.
 */
using UnityEngine;
using UnityEngine.UI;

public class GotItButton : MonoBehaviour
{
    private Button button;

	// Use this for initialization
	void Start () {
		button = GetComponent<Button>();
	    if (button != null)
	    {
	        button.onClick.AddListener(OnButtonClick);
	    }	    
	}
	
    public void OnButtonClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        LevelMaster.instance.userGuide.InitUserGuide(FenbeTor.UserGuid.GuideType.None);
    }
}
