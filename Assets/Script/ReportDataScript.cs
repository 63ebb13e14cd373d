/*
 * Forwards a named analytics event to GameAnalytics, with its string parameters when a dictionary
 * is given.
 */
using UnityEngine;
using System.Collections.Generic;
public class TestDataModel
{
    public string userid = "0123456789";
    public string userData = "q12sdsdq12sdf23ds23";
}
public class ReportDataScript
{
    public static void ReportAnalysisData(string reportStringID ,Dictionary<string, string> paragramsDictionary = null)
    {
        // A null dictionary selects the parameterless call rather than sending an empty parameter
        // set.
        if (paragramsDictionary == null)
        {
            GameAnalytics.LogEvent(reportStringID);
        }
        else
        {
            GameAnalytics.LogEventWithParameters(reportStringID, paragramsDictionary);
        }
    }
    
}
