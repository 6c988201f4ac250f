/*
 * Keeps its GameObject alive across scene loads by passing it to DontDestroyOnLoad in Start.
 */
using System;
using UnityEngine;

[Serializable]
public class PersistentObject : MonoBehaviour
{
    public PersistentObject()
    {
    }

    public virtual void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public virtual void OnLevelWasLoaded()
    {
    }

    public virtual void Main()
    {
    }
}
