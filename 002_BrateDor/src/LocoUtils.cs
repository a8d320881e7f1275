/*
 * Shared helpers: a dictionary printer for logs, a check of the device hosts file for the AdMob
 * domain whose result is stored in adStatus and reported, and a random uppercase string generator
 * that uses one clock-seeded Random.
 */
using System;
using System.Collections.Generic;

public static class LocoUtils
{
    static System.Random random = new System.Random((int)DateTime.Now.Ticks);

    public enum AdBlkStatus
    {
        ALLOWED,
        BLOCKED,
        UNSURE,
        FILENA,
        EXPN
    };

    /// <summary>
    /// Stays ALLOWED until ReportAdStatus runs.
    /// </summary>
    public static AdBlkStatus adStatus = AdBlkStatus.ALLOWED;

    public static string PrintFriendlyDictionary(Dictionary<string, object> dictionary)
    {
        if (dictionary == null)
            return String.Empty;
        string str = String.Empty;

        foreach (var item in dictionary)
            str += String.Format("Key = {0}, Value = {1}\n", item.Key, item.Value);

        return str;
    }

    public static void ReportAdStatus()
    {
        try
        {
            var path = "/etc/hosts";
            // Outcomes: hosts text containing "admob.com" gives BLOCKED, other text gives ALLOWED,
            // empty text gives UNSURE and a missing file gives FILENA. Any exception while reading
            // gives EXPN. The status is reported in every case.
            if (System.IO.File.Exists(path))
            {
                var txt = System.IO.File.ReadAllText(path);
                if (!string.IsNullOrEmpty(txt))
                {
                    if (txt.Contains("admob.com"))
                        adStatus = AdBlkStatus.BLOCKED;
                    else
                        adStatus = AdBlkStatus.ALLOWED;
                }
                else
                {
                    adStatus = AdBlkStatus.UNSURE;
                }
            }
            else
            {
                adStatus = AdBlkStatus.FILENA;
            }
        }
        catch (Exception e)
        {
            adStatus = AdBlkStatus.EXPN;
            LCAnalytics.Exception(e, "AdCheck");
        }

        LCAnalytics.Event("AdBlocker", adStatus.ToString());
    }

    //Function to generate random string of given size
    public static string RandomString(int size)
    {
        string input = String.Empty;
        for (int i = 0; i < size; i++)
        {
            // 26 * NextDouble() + 65 lies in [65, 91), so its floor is 65 to 90, the codes of 'A'
            // to 'Z'; e.g. 0.5 gives 78, which is 'N'. A size of zero or less returns an empty
            // string.
            char ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
            input += ch;
        }
        return input;
    }
}
