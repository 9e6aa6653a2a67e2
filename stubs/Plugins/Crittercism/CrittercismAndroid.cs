// Stand-in for the Crittercism crash-reporting plug-in (CrittercismAndroid); see README. Prints what it is sent.
using System;
using UnityEngine;

public static class CrittercismAndroid
{
    public static void LogHandledException(Exception e)
    {
        Debug.Log("[Crittercism] handled exception: " + e);
    }
}
