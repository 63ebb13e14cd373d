/*
 * Holds item definitions in memory. Two nested wrapper classes each keep a string-keyed dictionary
 * of info records, and SelfItemDictionary maps a string key to an integer. Nothing here loads or
 * fills the data: bigItem and littleItem start null and Init does nothing, so callers must create
 * and populate them before use.
 */
using System.Collections.Generic;

public class GatherData
{
    public BigItem bigItem;
    public LittleItem littleItem;
    public Dictionary<string, int> SelfItemDictionary = new Dictionary<string, int>();

    public GatherData()
    {
    }

    public void Init()
    {
    }

    public class BigItem
    {
        public Dictionary<string, BigItemInfo> BigItems = new Dictionary<string, BigItemInfo>();
    }

    public class LittleItem
    {
        public Dictionary<string, LittleItemInfo> LittleItems = new Dictionary<string, LittleItemInfo>();
    }

    public class LittleItemInfo
    {
        public int Coin;
        public string name = string.Empty;
        public string imgPath = string.Empty;

        public LittleItemInfo()
        {
            name = string.Empty;
            // Coin starts at the fixed value 0x270f rather than zero, so a record built without
            // setting Coin carries that value.
            this.Coin = 0x270f;
            this.imgPath = string.Empty;
        }
    }

    public class BigItemInfo
    {
        public string name = string.Empty;
        public string combo1 = string.Empty;
        public string combo2 = string.Empty;
        public string itemPath = string.Empty;
        public string rewardNumber = string.Empty;

        public BigItemInfo()
        {
            name = string.Empty;
            combo1 = string.Empty;
            combo2 = string.Empty;
            itemPath = string.Empty;
            rewardNumber = string.Empty;
        }
    }
}
