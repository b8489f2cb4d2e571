// Stand-in for the AppsFlyer analytics plug-in (v4 API): each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

public static class AppsFlyer
{
    static void Print(string what) => Console.WriteLine("[AppsFlyer] " + what);
    public static void setIsDebug(bool shouldEnable) => Print("setIsDebug " + shouldEnable);
    public static void init(string devKey) => Print("init " + devKey);
    public static void setAppID(string appleAppId) => Print("setAppID " + appleAppId);
    public static void loadConversionData(string callbackObject) => Print("loadConversionData " + callbackObject);
    /// <summary>
    /// Both callback names are ignored and no validation result ever comes back; the plug-in calls
    /// them on aObject.
    /// </summary>
    public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod) => Print("createValidateInAppListener " + aObject);
    public static void setGCMProjectNumber(string googleGCMNumber) => Print("setGCMProjectNumber " + googleGCMNumber);
    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues) =>
        Print(eventName + " {" + string.Join(", ", eventValues.Select(kv => kv.Key + "=" + kv.Value)) + "}");
}
