/*
 * Holds a time and a key id, with a played flag that Reset clears.
 */
using System;
using UnityEngine;

[Serializable]
public class Recored_Key
{
    public float invoke_Time;
    public string idKey;
    public bool isPlay;

    public Recored_Key(float p1, string p2)
    {
        invoke_Time = p1;
        idKey = p2;
    }

    public virtual void Reset()
    {
        isPlay = false;
    }
}
