/*
 * Compares saved time strings, parsed with Convert.ToDateTime, against the local clock.
 */
using System;
using UnityEngine;

public class TimeStampUnlock : MonoBehaviour {
    public bool CheckIfTimeStampHasPassed(string unlockTimeStampString) {
        // An empty string means no time was saved and counts as not passed.
        if (unlockTimeStampString.Length == 0) {
            return false;
        }

        DateTime unlockTimeStamp = Convert.ToDateTime(unlockTimeStampString);

        return (DateTime.Now >= unlockTimeStamp);
    }

    public TimeSpan GetTimeSpanLeft(string unlockTimeStampString) {
        DateTime unlockTimeStamp = Convert.ToDateTime(unlockTimeStampString);

        // Times already past give zero, never a negative span.
        return (unlockTimeStamp - DateTime.Now) > TimeSpan.Zero ? (unlockTimeStamp - DateTime.Now) : TimeSpan.Zero;
    }
}
