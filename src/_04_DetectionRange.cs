/*
 * One-shot sensor: the first enemy-tagged collider to enter is sent upward from the object given
 * to GetGun as GetEnemyTarget, and the sensor then deactivates itself.
 */
using System;
using UnityEngine;

[Serializable]
public class _04_DetectionRange : MonoBehaviour
{
    private GameObject target;

    public _04_DetectionRange()
    {
    }

    public virtual void GetGun(GameObject other)
    {
        target = other;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "enemy")
        {
            target.SendMessageUpwards("GetEnemyTarget", other.gameObject);
            transform.gameObject.active = false;
        }
    }

    public virtual void Main()
    {
    }
}
