/*
 * Serializable scale settings: a normal scale, a target scale, a time and an enabled flag.
 */
using UnityEngine;

[System.Serializable]
public class ScaleItem {
    public bool enabled;
    public float scaleNormal = 1;
    public float scaleTo = 1.2f;
    public float time = 0.3f;
}
