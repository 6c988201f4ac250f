using System;
using UnityEngine;

/// <summary>
/// What a gun hands a shot in GetGunvalue.
/// </summary>
[Serializable]
public class BulletNews
{
    public GameObject target;

    // x damage, y speed, z knockback, w 1 for tracking.
    public Vector4 Data;

    // The pool name the shot goes back under.
    public string name;

    public BulletNews()
    {
    }

    public virtual void Main()
    {
    }
}
