/*
 * Lookup lists for backgrounds. One is a code plus a list of id, name and url entries, searchable
 * from name to url or from url to name; the other maps level ids to effect names. Each lookup
 * scans in list order, returns the first exact, case-sensitive match, and returns an empty string
 * when nothing matches.
 */
using TalvoZa;
using System.Collections.Generic;

public class OnlineBackgroundData
{
    public int id;
    public string name;
    public string url;
}
public class LocalBackgroundEffectData
{
    public string LevelId;
    public string EffectName;
}
public class OnlineBackgroundList
{
    public int code;
    public List<OnlineBackgroundData> data = new List<OnlineBackgroundData>();
    public string GetUrlByBackgroundName(string name)
    {
        for (int i = 0; i < data.Count; i++)
        {
            // Equals is called on the stored value, so an entry whose field is null throws a
            // NullReferenceException instead of being skipped.
            if (data[i].name.Equals(name))
            {
                return data[i].url;
            }
        }
        return string.Empty;
    }
    public string GetNameByBackgroundUrl(string url)
    {
        for (int i = 0; i < data.Count; i++)
        {
            if (data[i].url.Equals(url))
            {
                return data[i].name;
            }
        }
        return string.Empty;
    }
}
public class LocalBackgroundEffectList
{
    public List<LocalBackgroundEffectData> ListEffect = new List<LocalBackgroundEffectData>();
    public string GetEffectNameByLevelId(string levelId)
    {
        for (int i = 0; i < ListEffect.Count; i++)
        {
            if (ListEffect[i].LevelId.Equals(levelId))
            {
                return ListEffect[i].EffectName;
            }
        }
        return string.Empty;
    }
}
