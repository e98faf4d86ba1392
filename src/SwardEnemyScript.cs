/*
 * Drives an enemy that waits until it is hit or finds the collider named Ch01 inside its sphere
 * trigger, then faces the player and closes in. Update moves it toward a point 1.5 units below the
 * player, with the running animation, while it is more than 3 units away, and switches to the fire
 * animation once it stops. ReceiveDamage lowers Life unless the hit collider is tagged Metal. At
 * zero it calls Die, which counts the kill once and destroys the object after ten seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwardEnemyScript: MonoBehaviour {

    public float Life = 60f;
    public float Damage = 20f;
    public bool IsDead;
    public bool SawOrHeardTarget;
    public AudioClip HitAudio;
    public AudioClip DieAudio;

    private Animator animator;
	private int howManyDamages;
    bool isonattack;
    public  Transform player;
    bool iscollide;
    
    public GameObject  bullet;
    public  Transform fireposition ;
    bool   is1stfire;
    bool isrun;
    public float firerate;
    bool hasReactedToHit;
    // Use this for initialization
   
	void Start ()
    {
        animator = gameObject.GetComponent<Animator>();
      
        isonattack = false;
        iscollide = false;
        is1stfire = false;
        isrun = false;


    }
	void Update ()
    {
       
        if (Life>0 && isonattack==true)
        {
           
            transform.LookAt(player.position - new Vector3(0, 1.5f, 0));
            if (Vector3.Distance(player.position, transform.position) > 3f&& iscollide==false )
            {
                animator.Play("runfire");
                transform.position = Vector3.MoveTowards(transform.position, player.position - new Vector3(0, 1.5f, 0), 0.8f * Time.deltaTime);
                isrun = true;
            }
            else
            {
                // isrun makes the fire animation be requested only on the frame the enemy stops
                // running, not on every frame while it is in range.
                if (isrun == true)
                {
                    animator.Play("fire");
                   
                }
                isrun = false;
            }
           
        }
       
    }
    public void ReceiveDamage(TPSA_Damage dmg)
    {

        if (IsDead)
            return;
        if (Life > 0)
        {
            
            howManyDamages++;
            // A hit with no collider still raises howManyDamages but removes no Life.
            if (dmg.collider != null)
            {
                if (dmg.collider.tag != "Metal")
                {
                    Life -= dmg.Damage;
                }

            }
            
            // Only the first hit on an enemy that has not yet detected the player starts its
            // attack and turns off its detection sphere.
            if (howManyDamages == 1 && SawOrHeardTarget == false && hasReactedToHit == false)
            {
                GetComponent<SphereCollider>().enabled = false;
                isonattack = true;
                hasReactedToHit = true;
            }

            if (Life <= 0)
            {
                Die();
            }


        }
        else
        {
            Die();
        }

    }

	public void Die()
    {
        // IsDead keeps the kill from being counted twice, since ReceiveDamage can call Die again
        // once Life is already zero or below.
        if (!IsDead)
        {
            GetComponent<AudioSource>().Play();
            IsDead = true;
            animator.Play("dead");
            GameManager.Instance.EnemydeadCount++;
            Destroy(gameObject, 10f);
        }
       
	}
    void OnTriggerStay(Collider other)
    {
        if(other.GetComponent<Collider>().name == "Ch01" )
        {
           
            GetComponent<SphereCollider>().enabled = false;
            SawOrHeardTarget = true;
            isonattack = true;

            
        }
    }

    void OnCollisionStay(Collision other)
    {
        
    }
}
