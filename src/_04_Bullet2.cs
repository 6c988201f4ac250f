/*
 * Pooled projectile without a collider delay that is not recycled by enemy hits: it damages each
 * enemy it enters and returns to the GamePool only on a Stop collider or after three seconds.
 * GetGunvalue must run on each reuse to restart the timer, clear the pool guard and load damage,
 * speed, knockback and tracking from BulletNews.Data.
 */
using System;
using UnityEngine;

[Serializable]
public class _04_Bullet2 : MonoBehaviour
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

    public _04_Bullet2()
    {
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        gamePoolTime += Time.deltaTime;
        if (gamePoolTime >= 3)
            RE_SummonPond(); // 強制子彈消失
        // Tracking bullets fly straight for the first 0.5 s before turning toward a target; a
        // destroyed target stops the steering.
        if (Track && gamePoolTime >= 0.5f && target != null)
        {
            transform.LookAt(target.transform.position);
            transform.localEulerAngles = new Vector3(-90, transform.localEulerAngles.y, transform.localEulerAngles.z);
        }

        transform.Translate(Vector3.down * Time.deltaTime * Speed); // 移動子彈
    }

    public virtual void GetGunvalue(BulletNews GG)
    {
        gamePoolTime = 0;
        inPool = false;
        target = null;
        target = GG.target;
        weaponDamage = GG.Data.x;
        Speed = GG.Data.y;
        Repel = GG.Data.z;
        Name = GG.name;
        // Only an exact 1 in Data.w turns tracking on; non-tracking bullets are aimed once here
        // and then hold that heading.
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
            RE_SummonPond(); // 碰到牆壁回收

        if (other.tag == "enemy")
        {
            Vector2 i;
            i = default(Vector2);
            i.x = weaponDamage;
            i.y = Repel;
            other.BroadcastMessage("takeDamage", i, SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void RE_SummonPond()
    {
        // Once past three seconds Update calls this every frame; the inPool flag lets only the
        // first call reach the pool until GetGunvalue clears it.
        gamePool = FindObjectOfType(typeof(GamePool)) as GamePool;
        if (inPool) return;
        inPool = true;
        gamePool.PL_GamePool(gameObject, Name);
    }

    public virtual void Main()
    {
    }
}
