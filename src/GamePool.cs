using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the shots and monsters that are out of play under their names, and brings monsters out again.
/// </summary>
[Serializable]
public class GamePool : MonoBehaviour
{
    public GameObject[] Monsters; // 怪物預製物

    private Dictionary<string, List<GameObject>> Pond;

    public GamePool()
    {
        Pond = new Dictionary<string, List<GameObject>>();
    }

    public virtual void PL_GamePool(GameObject GP, string GN)
    {
        // Hidden objects get no more frames.
        GP.active = false;
        if (!Pond.ContainsKey(GN)) Pond[GN] = new List<GameObject>();
        Pond[GN].Add(GP);
    }

    public virtual void PL_Monster(Vector3 PM, string GN, int GL)
    {
        GameObject monster = null;
        // One kept under the name comes out first, else a copy of the prefab of that name.
        if (Pond.ContainsKey(GN) && Pond[GN].Count > 0)
        {
            monster = Pond[GN][0];
            Pond[GN].RemoveAt(0);
        }
        else
        {
            foreach (GameObject prefab in Monsters)
                if (prefab.name == GN) monster = (GameObject) Instantiate(prefab);
        }

        monster.transform.position = PM;
        monster.active = true;
        monster.SendMessage("GetLevelLevel", GL, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void Main()
    {
    }
}
