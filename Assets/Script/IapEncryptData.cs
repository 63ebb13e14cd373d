/*
 * Looks up a difficulty value by pack and level in a list of string records, falling back to 0.5
 * when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class IapEncryptData
{
    public List<DayEncryptData> ListDayEncrypt = new List<DayEncryptData>();

    public IapEncryptData()
    {
    }

    public float GetHard(int pack, int level)
    {
        for (int i = 0; i < this.ListDayEncrypt.Count; i++)
        {
            // Fields are parsed on every check, and the first matching record wins. A non-numeric
            // string makes int.Parse or float.Parse throw.
            if (int.Parse(this.ListDayEncrypt[i].Pack) == pack && int.Parse(this.ListDayEncrypt[i].Level) == level)
            {
                return float.Parse(this.ListDayEncrypt[i].Hard);
            }
        }
        return 0.5f;
    }
}

public class DayEncryptData
{
    public string Pack;
    public string Level;
    public string Hard;

    public DayEncryptData()
    {
        this.Pack = "1";
        this.Level = "1";
        this.Hard = "0.5";
    }
}
