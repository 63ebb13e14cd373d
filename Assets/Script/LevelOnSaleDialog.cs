/*
 * Sale dialog holding an IAP index and a price label; pressing buy plays the default button sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelOnSaleDialog : Dialog
{
    public int iapIndex = 0;

    public Text textPrice;

    protected override void Start()
    {
        base.Start();
    }

    void OnDestroy()
    {
    }

    public void OnBuyProduct()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    private void OnPurchaseSuccessful(BaseFramework.EventInfo info)
    {
    }
}
