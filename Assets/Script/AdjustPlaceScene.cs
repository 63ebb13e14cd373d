/*
 * Centres a word region vertically between a bonus region and a tip region, scales it down when
 * CUtils asks, and shifts each listed object via the inherited adjustBottom when an ad is shown or
 * removed. ShowAd and RemoveAd shift the objects first, then rerun the word-region layout.
 */
using UnityEngine;

public class AdjustPlaceScene : AdjustUI
{
    public GameObject[] objects;
    public GameObject ComboEffect;
    public RectTransform wordRegion;
    public Transform bonusRegion;
    public Transform tipRegion;

    // ----------------------------------
    protected override void DoSthWhenStart()
    {
        Vector3 posA = bonusRegion.localPosition;
        Vector3 posB = tipRegion.localPosition;
        // Half the gap plus posB gives the midpoint: bonus y 200 and tip y -100 give offset.y 150
        // and word y 50; x and z are reset to 0.
        Vector3 offset = (posA - posB) / 2;
        Vector3 posC = new Vector3( 0, offset.y + posB.y, 0 );
        wordRegion.localPosition = posC;
        
        if ( CUtils.NeedAdjustWordRegion() )
        {
            wordRegion.localScale = new Vector3( 0.9f, 0.9f, 0.9f );
        }
        else
        {
            wordRegion.localScale = new Vector3( 1f, 1f, 1f );
        }
    }

    public override bool ShowAd()
    {
        for ( int i = 0; i < objects.Length; i++ )
        {
            var offset = adjustBottom( objects[ i ], true );
        }

        DoSthWhenStart();
        return true;
    }

    public override void RemoveAd()
    {
        for ( int i = 0; i < objects.Length; i++ )
        {
            var offset = adjustBottom( objects[ i ], false );
        }
        
        DoSthWhenStart();
    }
}
