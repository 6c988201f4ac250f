/*
 * Pooled projectile that returns itself to the GamePool on its first enemy contact, on a Stop
 * collider, or after three seconds. GetGunvalue must run on each reuse: it restarts the timer,
 * clears the pool guard, disables the collider and loads damage, speed, knockback and tracking
 * from BulletNews.Data. Update re-enables the collider after 0.03 s, steers toward the target if
 * tracking and moves the bullet along local down.
 */
using System;
using UnityEngine;

[Serializable]
public class _04_Bullet3 : MonoBehaviour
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

    public _04_Bullet3()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        gamePoolTime += Time.deltaTime;
        
        // Re-arms the trigger that GetGunvalue turned off; from then on Update sets it every
        // frame, which keeps it on.
        if (gamePoolTime >= 0.03f)
            transform.GetComponent<Collider>().enabled = true;
        if (gamePoolTime >= 3)
            RE_SummonPond(); // 強制子彈消失
        // 誰是打的對象
        if (Track && gamePoolTime >= 0.5f && target != null)
        {
            transform.LookAt(target.transform.position);
            // Pitching -90 on x after LookAt keeps only the yaw and points local down, the
            // Translate axis, horizontally at the target.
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
        if (other.tag == "Stop")
        {
            RE_SummonPond(); // 碰到牆壁回收
        }

        if (other.tag == "enemy")
        {
            Vector2 h;
            h = default(Vector2);
            h.x = weaponDamage;
            h.y = Repel;
            // x carries damage and y knockback; receivers without takeDamage are skipped because
            // the message does not require one.
            other.BroadcastMessage("takeDamage", h, SendMessageOptions.DontRequireReceiver);

            RE_SummonPond();
        }
    }

    public virtual void RE_SummonPond()
    {
        // Once in the pool, a second trigger in the same frame does not put it there again; GetGunvalue
        // clears the guard on reuse.
        gamePool = FindObjectOfType(typeof(GamePool)) as GamePool;
        if (inPool) return;
        inPool = true;
        gamePool.PL_GamePool(gameObject, Name);
    }

    public virtual void Main()
    {
    }
}
