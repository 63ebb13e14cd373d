/*
 * Static helpers over CPlayerPrefs for guide progress and invite completion. Guide progress is a
 * single string of '0'/'1' characters, one per guide index, defaulting to eight zeros.
 */
using System.Collections.Generic;

public static class Prefs
{
    public static bool hasPassGuide(int index)
    {
        string PassTag = CPlayerPrefs.GetString("PassGuideTag", "00000000");
        // An index past the stored string counts as not passed. The padding below changes only the
        // local copy and is never saved.
        if (index> (PassTag.Length-1))
        {
            int gap = index - (PassTag.Length-1);
            for (int i=0; i < gap; i++)
            {
                PassTag = PassTag + "0";
            }
            return false;
        }
        else
        {
            return PassTag[index] == '1' ? true : false;
        }
    }

    public static void setPassGuide(int index)
    {
        string PassTag = CPlayerPrefs.GetString("PassGuideTag", "00000000");
        // Pads with '0' until the index fits. For example, index 10 on the default 8-character
        // string grows it to 11 characters before position 10 is set to '1'.
        while (PassTag.Length <= index)
        {
            PassTag = PassTag + "0";
        }
        PassTag = PassTag.Remove(index, 1);
        PassTag = PassTag.Insert(index, "1");
        CPlayerPrefs.SetString("PassGuideTag", PassTag);
    }

    public static void SetInviteComplete(int index)
    {
        // Each invite index has its own bool key.
        string key = string.Format("InviteComplete_{0}", index);
        CPlayerPrefs.SetBool(key, true);
    }

    public static bool GetInviteComplete(int index)
    {
        string key = string.Format("InviteComplete_{0}", index);
        return CPlayerPrefs.GetBool(key, false);
    }
}
