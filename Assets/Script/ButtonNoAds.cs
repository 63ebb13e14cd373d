/*
 * Hides the button at start when the saved player data has IsRemoveAd or IsBuy set. The flags are
 * read only once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonNoAds : MonoBehaviour
{
    public GameObject button;

    public void Start()
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd || AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
        {
            button.SetActive(false);
        }
    }

    private void OnHideBanner(BaseFramework.EventInfo arg0)
    {
        button.SetActive(false);
    }

    public void ShowDialog()
    {

    }
}
