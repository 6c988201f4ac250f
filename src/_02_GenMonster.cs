/*
 * Spawns monsters at random points inside an area marked by child bone objects. Start finds the
 * Enemy object and the GamePool and stores the children named Bone001 to Bone004. GetLevelLevel
 * sets the level passed to later spawns (0 until called), and GetStudentsblame asks the pool for a
 * monster of the given name at a random spot. A Player entering the trigger is reported to Enemy
 * as ReturnPlayPos with this object.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class _02_GenMonster : MonoBehaviour
{
    private GameObject[] Bone;

    private float xxx;

    private float BoneX;

    private float BoneZ;

    private GameObject Enemy;

    private GamePool gamePool;

    private int Level;

    public _02_GenMonster()
    {
        Bone = new GameObject[4];
    }

    public virtual void Start()
    {
        Enemy = GameObject.Find("Enemy");
        gamePool = FindObjectOfType(typeof(GamePool)) as GamePool;
        Transform gg;
        // Enumerating a Transform yields only its direct children, so bones nested deeper are not
        // found.
        var enumerator = UnityRuntimeServices.GetEnumerator(transform);
        while (enumerator.MoveNext())
        {
            object bb = enumerator.Current;
            if (!(bb is Transform)) bb = RuntimeServices.Coerce(bb, typeof(Transform));
            gg = (Transform) bb;
            if (gg.name == "Bone001")
            {
                Bone[0] = gg.gameObject;
                UnityRuntimeServices.Update(enumerator, gg);
            }

            if (gg.name == "Bone002")
            {
                Bone[1] = gg.gameObject;
                UnityRuntimeServices.Update(enumerator, gg);
            }

            if (gg.name == "Bone003")
            {
                Bone[2] = gg.gameObject;
                UnityRuntimeServices.Update(enumerator, gg);
            }

            if (gg.name == "Bone004")
            {
                Bone[3] = gg.gameObject;
                UnityRuntimeServices.Update(enumerator, gg);
            }
        }
    }

    public virtual void GetStudentsblame(string GS)
    {
        // x is drawn between Bone001 and Bone002, z between Bone001 and Bone003, at fixed height
        // 2.71; x from 0 to 10 and z from 0 to 6 can give (3.2, 2.71, 5.1).
        BoneX = UnityEngine.Random.Range(Bone[0].transform.position.x, Bone[1].transform.position.x);
        BoneZ = UnityEngine.Random.Range(Bone[0].transform.position.z, Bone[2].transform.position.z);
        gamePool.PL_Monster(new Vector3(BoneX, 2.71f, BoneZ), GS, Level);
    }

    public virtual void GetLevelLevel(int GLL)
    {
        Level = GLL;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            Enemy.SendMessageUpwards("ReturnPlayPos", gameObject);
    }

    public virtual void Main()
    {
    }
}
