using UnityEngine;
using UnityEngine.UI;

public class ButtonRestore : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Asks the purchase manager to restore earlier purchases.
    /// </summary>
    public void OnClick()
    {
        AppFacade.Instance.GetPurchaserManager().RestorePurchases();
    }
}
