/*
 * Decides at Start whether the sale icon shows, from the current absolute level and a saved
 * ShowNoAdsSale flag, and plays a shake animation with a particle burst on request. A click on the
 * store clears the flag and hides the icon. Awake stores the most recent instance in a static
 * field for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsOnSaleIconCtrl : MonoBehaviour
{
    public static AdsOnSaleIconCtrl instance;
    public Image saleIcon;
    public Animator RubyBalanceAni;
    public Transform coinTransform;
    public Transform ShopCoinTransform;
    public AnimationCurve CoinAnimCurve;
    public GameObject RubyBalanceParticle;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        var abslv = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsLevel;
        var showNoAdsSale = AppFacade.Instance.GetDataManager().ShopData.ShowNoAdsSale;
        var iapstore = AppFacade.Instance.GetDataManager().BusinessData.ConfigData.IapStore;
        if (iapstore == null)
        {
            HideSaleIcon();
            return;
        }

        if ( string.IsNullOrEmpty( iapstore.SaleSloganShowLevel ) )
        {
            HideSaleIcon();
            return;
        }

        // A non-numeric string makes Convert throw here, and a value of 0 makes the modulo below
        // throw.
        int iShowLevel = System.Convert.ToInt32( iapstore.SaleSloganShowLevel );
        // With a value of 5 the icon appears on levels 5, 10, 15…; setting the flag keeps it shown
        // on later levels until the store is clicked.
        if ( abslv % iShowLevel == 0 )
        {
            ShowSaleIcon();
            AppFacade.Instance.GetDataManager().ShopData.ShowNoAdsSale = true;
        }
        else if ( showNoAdsSale )
        {
            ShowSaleIcon();
        }
        else
        {
            HideSaleIcon();
        }
    }

    public void OnClickStore()
    {
        Debug.Log( "+++ OnClickStore" );
        if ( AppFacade.Instance.GetDataManager().ShopData.ShowNoAdsSale )
        {
            AppFacade.Instance.GetDataManager().ShopData.ShowNoAdsSale = false;
        }
        HideSaleIcon();
    }

    public void TriggerRubyAni()
    {
        Instantiate(RubyBalanceParticle, transform.position, Quaternion.identity);
        RubyBalanceAni.SetTrigger("Shake");

    }

    public void ShowSaleIcon()
    {
        saleIcon.enabled = true;
    }

    public void HideSaleIcon()
    {
        // The check lets this run when no icon is assigned, which matters because Start may hide
        // the icon early.
        if ( saleIcon )
            saleIcon.enabled = false;
    }
}
