/*
 * Shows a best or popular badge from the product's config flags, with best taking precedence, and
 * hides the badge otherwise; items with no badge image skip this.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRemoveAdItem : ShopBaseItem
{
    
    public Image imgBestPopular;
    public Sprite spriteBest;
    public Sprite spritePopular;

    protected override void Initialize()
    {
        base.Initialize();
                
       if ( null == imgBestPopular) return ;
        if (iapItem.isBestIap.Equals("1"))
        {
            imgBestPopular.sprite = spriteBest ;
        }else if (iapItem.isPopularIap.Equals("1"))
        {
            imgBestPopular.sprite = spritePopular ;
        }else
        {
            imgBestPopular.gameObject.SetActive(false) ;
        }
        
        
    }
}
