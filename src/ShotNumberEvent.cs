using UnityEngine.Events;

/// <summary>
/// An event fired when the shot count reaches ShotNumber.
/// </summary>
[System.Serializable]
public class ShotNumberEvent
{
    public int ShotNumber;
    public UnityEvent ShotUnityEvent;
}
