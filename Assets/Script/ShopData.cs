/*
 * Holds the shop's default ad-group and in-app product lists as plain strings. Newtonsoft.Json
 * maps each property to the key named in its JsonProperty attribute. Deserializing into this type
 * first runs the constructor, then overwrites only the keys present in the JSON, so any key that
 * is missing keeps its default below.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Purchasing;

public class ShopData
{
    public ShopData()
    {
        // Entries are separated by ';' and each is a name, a colon and a comma-separated list of
        // numbers, e.g. "moread:2,3" pairs moread with 2 and 3. The trailing ';' leaves an empty
        // last segment when the string is split on ';'.
        ADGroups = "moread:2,3;midad:2;lessad:2;highiap:2;";

        // Each list entry has the form "productId:label,number", and either part after the colon
        // may be empty. For example ":,485" has no label, ":25%More,940" has both, and the final
        // entry ":,;" has neither.
        ADGroupIaps1 = "com.welmetix.go.wordpuzzle.ios.us.removeadssale:,485;com.welmetix.go.wordpuzzle.ios.us.coin1.c:,250;com.welmetix.go.wordpuzzle.ios.us.coin3.c:25%More,940;com.welmetix.go.wordpuzzle.ios.us.removeads5.c:60%More,1990;com.welmetix.go.wordpuzzle.ios.us.removeads10.c:80%More,4450;com.welmetix.go.wordpuzzle.ios.us.removeads20.c:120%More,12200;com.welmetix.go.wordpuzzle.ios.us.removeads0:,;";
        ADGroupIaps2 = "com.welmetix.go.wordpuzzle.ios.us.removeadssale:,485;com.welmetix.go.wordpuzzle.ios.us.coin2:,485;com.welmetix.go.wordpuzzle.ios.us.coin5:25%More,1510;com.welmetix.go.wordpuzzle.ios.us.removeads10:60%More,3895;com.welmetix.go.wordpuzzle.ios.us.removeads20:75%More,8525;com.welmetix.go.wordpuzzle.ios.us.removeads50:110%More,25585;com.welmetix.go.wordpuzzle.ios.us.removeads0:,;";
        ADGroupIaps3 = "com.welmetix.go.wordpuzzle.ios.us.removeadssale:,485;com.welmetix.go.wordpuzzle.ios.us.coin2.a:,450;com.welmetix.go.wordpuzzle.ios.us.coin8.a:10%More,2090;com.welmetix.go.wordpuzzle.ios.us.removeads20.a:25%More,5950;com.welmetix.go.wordpuzzle.ios.us.removeads50.a:40%More,16660;com.welmetix.go.wordpuzzle.ios.us.removeads80.a:60%More,30450;com.welmetix.go.wordpuzzle.ios.us.removeads0:,;";

        // Each _noad list matches its ad group with the first (sale) entry and the last empty
        // entry removed. It keeps the same labels and numbers in the same order, and uses coin
        // product ids in place of the removeads ones.
        ADGroupIaps1_noad = "com.welmetix.go.wordpuzzle.ios.us.coin1.c:,250;com.welmetix.go.wordpuzzle.ios.us.coin3.c:25%More,940;com.welmetix.go.wordpuzzle.ios.us.coin5.c:60%More,1990;com.welmetix.go.wordpuzzle.ios.us.coin10.c:80%More,4450;com.welmetix.go.wordpuzzle.ios.us.coin20.c:120%More,12200;";
        ADGroupIaps2_noad = "com.welmetix.go.wordpuzzle.ios.us.coin2:,485;com.welmetix.go.wordpuzzle.ios.us.coin5:25%More,1510;com.welmetix.go.wordpuzzle.ios.us.coin10:60%More,3895;com.welmetix.go.wordpuzzle.ios.us.coin20:75%More,8525;com.welmetix.go.wordpuzzle.ios.us.coin50:110%More,25585;";
        ADGroupIaps3_noad = "com.welmetix.go.wordpuzzle.ios.us.coin2.a:,450;com.welmetix.go.wordpuzzle.ios.us.coin8.a:10%More,2090;com.welmetix.go.wordpuzzle.ios.us.coin20.a:25%More,5950;com.welmetix.go.wordpuzzle.ios.us.coin50.a:40%More,16660;com.welmetix.go.wordpuzzle.ios.us.coin80.a:60%More,30450;";
    }

    /// <summary>
    /// The attribute fixes the JSON key, so renaming a C# property does not change which key it
    /// reads.
    /// </summary>
    [JsonProperty("ADGroups")]
    public string ADGroups { get; set; }

    [JsonProperty("ADGroupIaps1")]
    public string ADGroupIaps1 { get; set; }

    [JsonProperty("ADGroupIaps2")]
    public string ADGroupIaps2 { get; set; }

    [JsonProperty("ADGroupIaps3")]
    public string ADGroupIaps3 { get; set; }

    [JsonProperty("ADGroupIaps1_noad")]
    public string ADGroupIaps1_noad { get; set; }

    [JsonProperty("ADGroupIaps2_noad")]
    public string ADGroupIaps2_noad { get; set; }

    [JsonProperty("ADGroupIaps3_noad")]
    public string ADGroupIaps3_noad { get; set; }
}
