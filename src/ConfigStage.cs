/*
 * Serializable stage settings that pair a maximum length with an array of spawn entries.
 */
using UnityEngine;

[System.Serializable]
public class ConfigStage
{
    public float maxLength;
    public SpwanConfig[] spwanData;
}
