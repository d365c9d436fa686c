/*
 * Serializable entry holding a min and max value and the time scale paired with that span.
 */
using UnityEngine;

[System.Serializable]
public class TimeScaleConfig
{
    public float min;
    public float max;
    public float timeScale;
}
