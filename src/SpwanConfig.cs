/*
 * Serializable spawn entry: an object type, an x and y position with a SetY flag, and integer
 * bounds for random placement.
 */
using UnityEngine;

[System.Serializable]
public class SpwanConfig
{
    /// <summary>
    /// Unity stores enum fields as integers, so inserting or moving a member changes what existing
    /// serialized entries refer to.
    /// </summary>
    public enum ObjectType
    {
        None,
        S1_M1,
        S1_M2,
        S1_M3,
        S1_M4,
        S1_C1,
        S2_M1,
        S2_M2,
        S3_M1,
        S3_M2,
        S4_M1,
        S4_M2,
        S3_M3,
        S3_M4,
        CS1,
        CS2,
        CS3,
        CS4,
        CS5,
        CS6,
        CS7,
        CS8,
        CS9,
        CS10,
        S4_M3,
        S2_M3,
        S2_M4,
        CS11,
        CS12,
        CS13,
        CS14,
        CS15,
        PORTAL
    }
    public bool SetY;
    public float x;
    public float y;
    public ObjectType type;
    public bool RandomPostion;
    public int MinRange;
    public int MaxRange;
}
