/*
 * Subscription product whose price text carries links. Start hooks the link handler before
 * base.Start, and the support, privacy and terms link names each open their page in the browser.
 * Initialize replaces ShopSaleItem's version without calling base, so it sets only the coin, bonus
 * and price texts. A successful purchase is reported along with the dialog open style stored by
 * whichever item opened the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class ShopSubscriptionItem : ShopSaleItem
{
	public LinkImageText m_textPrice;

    private const string m_SupportKey = "supporturl";
    private const string m_PrivacyKey = "privacyurl";
    private const string m_TermsKey = "termsurl";

    private const string m_SupportUrl = "http://support.apple.com/kb/ht4098";
    private const string m_PrivacyUrl = "https://legal.example/view/privacy";
    private const string m_TermsUrl = "https://legal.example/view/terms";
    protected override void Start()
	{
		m_textPrice.onHrefClick.AddListener(OnHrefClick);

		base.Start();
	}

	protected override void OnDestroy()
	{
		m_textPrice.onHrefClick.RemoveListener(OnHrefClick);

		base.OnDestroy();
	}

	private void OnHrefClick(String hrefName)
	{
        Debug.Log("+++ BuySub1");
        // Link names not in the switch are ignored.
        switch (hrefName)
        {
            case m_SupportKey:
                Application.OpenURL(m_SupportUrl);
                break;

            case m_PrivacyKey:
                Application.OpenURL(m_PrivacyUrl);
                break;

            case m_TermsKey:
                Application.OpenURL(m_TermsUrl);
                break;

            default:
                break;
        }
	}

	protected override void Initialize()
	{
        if (textCoins != null)
        {
            textCoins.text = iapItem.productCoins;
        }

        if (textPercentMore != null)
        {
            textPercentMore.text = iapItem.percentMore;
        }

        string productPrice = iapItem.productPrice ?? string.Format("${0}", iapItem.productDollarPrice); //默认美元
        // SubscriptionPrice must contain a '/', and the part after it is appended: "$4.99" with
        // "4.99/week" becomes "$4.99/week".
        productPrice = string.Format("{0}/{1}", productPrice, iapItem.SubscriptionPrice.Split('/')[1] );
        // Filling the {0} placeholder removes it from the text, so a later call leaves the text
        // unchanged.
        m_textPrice.text = string.Format(m_textPrice.text, productPrice);
    }

	override protected void OnPurchaseSucceed(IapItem item)
	{
		base.OnPurchaseSucceed(item);

		int ccureentAbsUnlockLevel = AppFacade.Instance.GetDataManager().LevelData.CurrentAbsUnlockLevel;
		string playerTag = AppFacade.Instance.GetDataManager().BusinessData.PlayerTag;
		string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string style = AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle.ToString();
		// The style comes from SubDialogOpenStyle as set by the item that opened the dialog.
		ReportDataManager.SubscriptionSuccess(style, ccureentAbsUnlockLevel.ToString(), playerTag, groupId, iapItem.productId);
	}
}
