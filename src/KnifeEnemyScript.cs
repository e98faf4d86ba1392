/*
 * Drives a melee enemy that stays idle until its sphere trigger detects Ch01 or it takes a first
 * hit while unaware. From then on Update walks it toward the player and switches to the attack
 * animation when close. Life drops on hits that have a collider not tagged Metal, and Die runs
 * only once.
 */
using UnityEngine;

public class KnifeEnemyScript : MonoBehaviour {

    public bool IsDead;
    public bool SawOrHeardTarget;

    public AudioClip HitAudio;
    public AudioClip DieAudio;
    Animator animator;
    int howManyDamages;
    bool isonattack;
    public Transform player;
    bool iscollide;
    public float Life = 60;
    public float Damage = 20;
    public GameObject bullet;
    public Transform fireposition;
    bool is1stfire;
    bool isrun;
    public float firerate;
    bool reactedToHit;

    // Use this for initialization
    void Start()
    {
        animator = gameObject.GetComponent<Animator>();
        isonattack = false;
        iscollide = false;
        is1stfire = false;
        isrun = false;
    }

    // Update is called once per frame
    void Update()
    {

        if (Life > 0)
        {
            // Once isonattack is set, nothing here clears it. Nothing in this class sets iscollide
            // either, so only the 4-unit distance decides between moving and attacking.
            if (isonattack)
            {
                // Aiming and movement both target a point 1.5 units below the player's position.
                transform.LookAt(player.position - new Vector3(0, 1.5f, 0));
                // Beyond 4 units and not blocked, it moves 0.8 units per second.
                if (Vector3.Distance(player.position, transform.position) > 4.0f && !iscollide)
                {
  
                        animator.Play("runfire");
                        transform.position = Vector3.MoveTowards(transform.position, player.position- new Vector3(0, 1.5f, 0), 0.8f * Time.deltaTime);
                        isrun = true;

                }
                else
                {
                    // isrun marks the change from running to attacking, so the fire animation is
                    // restarted on arrival only and not every frame.
                    if (isrun)
                    { //한번만 실행
                        animator.Play("fire");
                    }
                    isrun = false;

                }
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
            if ((dmg.collider != null) && dmg.collider.tag != "Metal")
            {
                Life -= dmg.Damage;
            }
            //피격시 뛰면서 쏘기
            if (howManyDamages == 1 && !SawOrHeardTarget && !reactedToHit)
            {
                // A first hit starts the attack and disables the trigger just as detection does,
                // but it leaves SawOrHeardTarget false.
                transform.GetComponent<SphereCollider>().enabled = false;
                isonattack = true;
                reactedToHit = true;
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

        // The IsDead guard means further hits after death change nothing, and the object is
        // removed 10 seconds later.
        if (IsDead == false)
        {

            IsDead = true;

            animator.Play("dead");
            transform.GetComponent<AudioSource>().Play();
            GameManager.Instance.EnemydeadCount++;
            Destroy(gameObject, 10);
        }

    }
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().name == "Ch01")
        {
            transform.GetComponent<SphereCollider>().enabled = false;
            SawOrHeardTarget = true;
            isonattack = true;
        }

    }


    void OnCollisionStay(Collision other)
    {
    }

}
