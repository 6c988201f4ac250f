using System;
using UnityEngine;

/// <summary>
/// Holds the Easy Save settings that the other scripts on this object read.
/// </summary>
[Serializable]
public class _00_EasySave : MonoBehaviour
{
    public ES2Settings settings;

    public _00_EasySave()
    {
        settings = new ES2Settings();
    }

    public virtual void Main()
    {
    }
}
