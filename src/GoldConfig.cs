/*
 * Serializable placement entry holding an object type, an x value, and a flag that turns on random
 * placement within a Vector2 range.
 */
using UnityEngine;

[System.Serializable]
public class GoldConfig
{
    public enum ObjectType
    {
        None,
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
        CS11,
        CS12,
        CS13,
        CS14,
        CS15
    }
    /// <summary>
    /// This field uses SpwanConfig.ObjectType, not the nested enum above, so its values follow that
    /// enum's members and order.
    /// </summary>
    public SpwanConfig.ObjectType Type;
    public float x;
    public bool RandomPos;
    public Vector2 RandomRange;
}
