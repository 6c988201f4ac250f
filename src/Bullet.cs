/*
 * Pooled projectile that moves along its local down axis and hands itself back to the GamePool.
 * GetGunvalue has to run on every reuse: it restarts the timer, clears the pool guard, turns the
 * collider off and loads damage, speed, knockback and tracking from BulletNews.Data. Update then
 * re-arms the collider, steers a tracking bullet at its target and recycles any bullet after three
 * seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class Bullet : MonoBehaviour
{
    private float weaponDamage;

    private float Repel;

    private float Speed;

    private bool Track;

    private float lifeCounter;

    private GameObject target;

    private GamePool gamePool;

    private bool inPool;

    private float gamePoolTime;

    private string Name;

    public Bullet()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        gamePoolTime += Time.deltaTime;
        // The collider stays off for the first 0.03 s after GetGunvalue disabled it, so a fresh
        // bullet cannot trigger at its spawn point.
        if (gamePoolTime >= 0.03f)
            transform.GetComponent<Collider>().enabled = true;
        if (gamePoolTime >= 3)
            RE_SummonPond(); // 強制子彈消失
        if (Track && gamePoolTime >= 0.5f && target != null)
        {
            transform.LookAt(target.transform.position);
            // LookAt aims the forward axis; keeping only its yaw and pitching -90 on x turns local
            // down, the axis Translate uses, horizontally toward the target.
            transform.localEulerAngles = new Vector3(-90, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        transform.Translate(Vector3.down * Time.deltaTime * Speed); // 移動子彈
    }

    public virtual void GetGunvalue(BulletNews GG)
    {
        gamePoolTime = 0;
        inPool = false;
        
        transform.GetComponent<Collider>().enabled = false;
        
        target = null;
        target = GG.target;
        weaponDamage = GG.Data.x;
        Speed = GG.Data.y;
        Repel = GG.Data.z;
        Name = GG.name;
        if (GG.Data.w == 1) Track = true;
        else Track = false;
        if (!Track && target != null)
        {
            transform.LookAt(target.transform.position);
            transform.localEulerAngles = new Vector3(-90, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Stop") RE_SummonPond(); // 碰到牆壁回收
        if (other.tag == "enemy")
        {
            Vector2 h;
            h = default(Vector2);
            h.x = weaponDamage;
            h.y = Repel;
            other.BroadcastMessage("takeDamage", h, SendMessageOptions.DontRequireReceiver);
            // With int arguments Range(1, 3) returns 1 or 2, so roughly half of enemy hits recycle
            // the bullet and the rest let it fly on.
            if (UnityEngine.Random.Range(1, 3) == 1) RE_SummonPond();
        }
    }

    public virtual void RE_SummonPond()
    {
        gamePool = FindObjectOfType(typeof(GamePool)) as GamePool;
        if (inPool) return;
        inPool = true;
        gamePool.PL_GamePool(gameObject, Name);
    }

    public virtual void Main()
    {
    }
}
