/*
 * Drives a ranged enemy that waits until its sphere trigger detects Ch01, or until it is first
 * hit. It then fires an opening burst before a repeating fire loop takes over. Each coroutine
 * reschedules itself, and only the end of firestart sets isonattack, which lets Update aim and
 * move. ReceiveDamage lowers Life and passes to Die at zero.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : MonoBehaviour {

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
    int count;
    // Use this for initialization
    void Start() {
        animator = gameObject.GetComponent<Animator>();
        // Needs a Point component on this object or a child, because its transform is where every
        // bullet spawns.
        fireposition = transform.GetComponentInChildren<Point>().transform;
        isonattack = false;
        iscollide = false;
        is1stfire = false;
        isrun = false;
    }

    // Update is called once per frame
    void Update() {

        if (Life > 0)
        {
            if (isonattack)
            {
                transform.LookAt(player);
                // The enemy stands and fires when it is blocked or within 18 units. Beyond 18
                // units it runs only before its first run; after that the gap must exceed 22.
                // Example: at 20 units it runs one frame and sets is1stfire, then fires in place
                // until the gap passes 22.
                if (Vector3.Distance(player.position, transform.position) > 18.0f && !iscollide)
                {
                    if (!is1stfire || Vector3.Distance(player.position, transform.position) > 22.0f)
                    {
                        is1stfire = true;
                        isrun = true;
                        animator.Play("runfire");
                        // 0.5 units per second.
                        transform.position = Vector3.MoveTowards(transform.position, player.position, 0.5f * Time.deltaTime);
                    }
                    else
                    {
                        isrun = false;
                        animator.Play("fire");
                    }

                }
                else
                {
                    isrun = false;
                    animator.Play("fire");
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
            // Hits with no collider, or on a collider tagged Metal, still count in howManyDamages
            // but take no Life.
            if ((dmg.collider != null) && dmg.collider.tag != "Metal")
            {
                Life -= dmg.Damage;
            }
            //피격시 뛰면서 쏘기
            if (howManyDamages == 1 && !SawOrHeardTarget && !reactedToHit)
            {
                transform.GetComponent<SphereCollider>().enabled = false;
                StartCoroutine(firestart(0.3f));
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

        // The IsDead guard makes repeated calls do nothing, and the object is removed 10 seconds
        // after death.
        if (IsDead == false)
        {

            IsDead = true;

            animator.Play("dead");
            GameManager.Instance.EnemydeadCount++;
            transform.GetComponent<AudioSource>().Play();
            Destroy(gameObject, 10);
        }

    }
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().name == "Ch01")
        {
            // Disabling the sphere trigger keeps later stays from starting more firestart chains.
            transform.GetComponent<SphereCollider>().enabled = false;
            SawOrHeardTarget = true;
            StartCoroutine(firestart(0.3f));
        }

    }


    void OnCollisionStay(Collision other)
    {
        // Touching anything not tagged Girl or Player sets iscollide, and nothing here clears it,
        // so Update keeps the enemy firing in place from then on.
        if (other.collider.GetComponent<Collider>().tag != "Girl" && other.collider.GetComponent<Collider>().tag != "Player")
        {
            iscollide = true;
        }
    }
    IEnumerator fire(float t)
    {

        yield return new WaitForSeconds(t);
        if (!IsDead)
        {
            if (!isrun)
            {

                GameObject firedBullet = Instantiate(bullet, fireposition.position, Quaternion.identity) as GameObject;
                firedBullet.GetComponent<Rigidbody>().velocity = Vector3.zero;               
                firedBullet.transform.LookAt(player);
                // The force follows the enemy's own forward direction, which Update keeps aimed at
                // the player.
                firedBullet.GetComponent<Rigidbody>().AddForce(transform.forward * 5000);
            }
            StartCoroutine(fire(firerate));
        }
    }

    IEnumerator firestart(float t)
    {
        yield return new WaitForSeconds(t);
        if (!IsDead)
        {
            if (!isrun)
            {
                transform.LookAt(player);
                animator.Play("fire");
                Instantiate(bullet, fireposition.position, Quaternion.identity);
            }
            // Because count starts at 0 and nothing resets it, one chain runs five times, spawning
            // up to five unpushed bullets, then starts the fire loop.
            if (count < 4)
            {
                count++;
                StartCoroutine(firestart(firerate));
            }
            else
            {
                isonattack = true;
                StartCoroutine(fire(firerate));
            }
        }
    }
}
