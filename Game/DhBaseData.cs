/*
 * Holds an index and a value that only subclasses can set.
 */
using UnityEngine;

public class DhBaseData
{
    public int Index  { get; protected set; }
    public float Value { get; protected set; }
}
