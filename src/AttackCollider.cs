/*
 * Trigger that damages Player-tagged colliders by sending the value stored by GetAttack upward as
 * GetInjured. After the first such hit the object deactivates itself, unless DoNotClose was called
 * earlier, which keeps it active for further hits.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackCollider : MonoBehaviour
{
    private float Attack;

    private bool AttackSwitch;

    public AttackCollider()
    {
    }

    public virtual void Start()
    {
    }

    /// <summary>
    /// Stores the damage value.
    /// </summary>
    public virtual void GetAttack(float GA)
    {
        Attack = GA;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            other.transform.SendMessageUpwards("GetInjured", Attack);
            if (!AttackSwitch) transform.gameObject.active = false;
        }
    }

    public virtual void DoNotClose()
    {
        AttackSwitch = true;
    }

    public virtual void Main()
    {
    }
}
