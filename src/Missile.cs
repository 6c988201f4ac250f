/*
 * Pooled projectile that flies to a fixed point and then becomes an area blast. GetGunvalue resets
 * all state on each reuse and snapshots the target's position, so a moving target is not followed.
 * Update moves it until it comes within about 0.32 units of that point, or until OnTriggerEnter
 * sees a Stop or Player collider; the blast then grows the box collider to AttackRange, plays the
 * texture frames and, after Duration, disables the collider and returns the object to the pool.
 */
using System;
using UnityEngine;

[Serializable]
public class Missile : MonoBehaviour
{
    private string Name;
    
    private float StrAttack; // 攻擊力

    public float Attack; // 原始攻擊力

    public Vector2 SpeedRange; // 速度範圍

    public float AttackRange; // 爆破範圍

    public float Duration; // 在地上的時間

    public bool Repeated; // 是否重複爆破

    public Texture[] ExplTexture; // 爆炸材質

    public ParticleSystem PS; // 爆破特效

    private bool Explosion;

    private float RepeatedTime;

    private float Speed;

    private Vector3 targetPos;

    private float CCU;

    private GamePool gamePool;

    private bool inPool;

    private float gamePoolTime;

    private bool gamePoolSwitch;

    private float counter;

    private BoxCollider box_collider;

    public Missile()
    {
        CCU = 1;
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        if (Explosion && !gamePoolSwitch)
        {
            gamePoolTime += Time.deltaTime;
            if (gamePoolTime >= Duration)
            {
                gamePoolTime = 0;
                gamePoolSwitch = true;
                transform.GetComponent<Collider>().enabled = false;
            }
        }

        // Frames advance about eight per second starting at index 1; once CCU reaches the last
        // index the rigidbody is stopped and counter is pinned at 99, which ends this block until
        // GetGunvalue resets it.
        if (Explosion && ExplTexture.Length > 1 && counter != 99)
        {
            counter += Time.deltaTime * 8;
            if (counter > CCU)
                if (GetComponent<Renderer>().material.mainTexture != ExplTexture[(int) CCU])
                    if (CCU >= ExplTexture.Length - 1)
                    {
                        GetComponent<Rigidbody>().velocity = Vector3.zero;
                        counter = 99;
                    }
                    else
                    {
                        GetComponent<Renderer>().material.mainTexture = ExplTexture[(int) CCU];
                        CCU += 1;
                    }
        }

        // After the blast window, Repeated missiles are recycled on the next frame; others wait 5
        // s more, since gamePoolTime restarted at zero.
        if (gamePoolSwitch)
        {
            gamePoolTime += Time.deltaTime;
            if (Repeated) RE_SummonPond();
            if (gamePoolTime >= 5) RE_SummonPond();
        }

        if (!Explosion)
        {
            transform.LookAt(targetPos);
            transform.localEulerAngles = new Vector3(-90, transform.localEulerAngles.y, transform.localEulerAngles.z);
            transform.Translate(Vector3.down * Time.deltaTime * Speed); // 移動箭頭
            var offset = targetPos - transform.position;
            // A squared distance of 0.1 equals a radius of about 0.316 world units.
            if (offset.sqrMagnitude <= 0.1f)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                Explosion = true;
                
                // Growing the trigger box to an AttackRange cube turns the hit area into the blast
                // area; AttackRange 4 gives a 4 × 4 × 4 box in local scale.
                box_collider.size = new Vector3(AttackRange, AttackRange, AttackRange);
                if (PS != null) PS.gameObject.active = true;
            }
        }

        if (Explosion && !gamePoolSwitch && Repeated)
        {
            RepeatedTime += Time.deltaTime;
            if (RepeatedTime >= 0.3f)
            {
                transform.GetComponent<Collider>().enabled = false;
                transform.GetComponent<Collider>().enabled = true;
                RepeatedTime = 0;
            }
        }
    }

    public virtual void GetGunvalue(BulletNews GG)
    {
        // Needs at least one entry in ExplTexture and a BoxCollider on the object, since the next
        // lines index frame 0 and cast the collider.
        GetComponent<Renderer>().material.mainTexture = ExplTexture[0];
        box_collider = (BoxCollider) transform.GetComponent<Collider>();
        transform.GetComponent<Collider>().enabled = true;
        gamePoolSwitch = false;
        gamePoolTime = 0;
        Explosion = false;
        RepeatedTime = 0;
        counter = 0;
        CCU = 1;
        if (PS != null) PS.gameObject.active = false;
        Speed = UnityEngine.Random.Range(SpeedRange.x, SpeedRange.y);
        transform.localRotation = Quaternion.Euler(-90, 0, 0);
        targetPos = GG.target.transform.position;
        StrAttack = Attack;
        // Damage scales with BulletNews.Data.x: Attack 10 with Data.x 2 gives 10 + 10 × 1 = 20.
        StrAttack += StrAttack * (GG.Data.x * 0.5f);// 增加傷害
        Name = GG.name;
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // Only a missile still in flight reacts to walls; later Stop contacts change nothing.
        if (other.tag == "Stop" && !Explosion)
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            Explosion = true;
            box_collider.size = new Vector3(AttackRange, AttackRange, AttackRange);
            if (PS != null) PS.gameObject.active = true;
        }

        if (other.tag == "Player")
        {
            // Players are damaged both by a direct hit in flight and by entering the enlarged
            // blast box.
            other.BroadcastMessage("GetInjured", StrAttack, SendMessageOptions.DontRequireReceiver);
            if (!Explosion)
            {
                GetComponent<Rigidbody>().velocity = Vector3.zero;
                Explosion = true;
                
                box_collider.size = new Vector3(AttackRange, AttackRange, AttackRange);
                if (PS != null) PS.gameObject.active = true;
            }

            // With the collider off, a non-Repeated blast deals no further damage; a Repeated one
            // turns it back on at its next 0.3 s toggle during the blast window.
            transform.GetComponent<Collider>().enabled = false;
            var position = transform.position;
            position.y -= 0.1f;
            transform.position = position;
        }
    }

    public virtual void RE_SummonPond()
    {
        // Looks up the pool on every return. inPool is never set to true here, so the check
        // never blocks the return.
        gamePool = FindObjectOfType(typeof(GamePool)) as GamePool;
        if (inPool) return;
        inPool = false;
        gamePool.PL_GamePool(gameObject, Name);
    }

    public virtual void Main()
    {
    }
}
