/*
 * Moves a bullet toward the object named Ch01 and takes health from the player's controller when
 * it hits that object. Start looks up both objects by name, Update steers the bullet, and each
 * contact callback destroys it.
 */
using UnityEngine;

public class EnemyBullet1 : MonoBehaviour {

    GameObject player;
    Transform target;
    TPSA_PlayerController pc;
    public GameObject BodyParticle;
	// Use this for initialization
	void Start () {
        player = GameObject.Find("Character01");
        target = GameObject.Find("Ch01").transform;
        pc = player.GetComponent<TPSA_PlayerController>();
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(target);
        // The step is a fixed 15 units per frame and is not scaled by frame time.
        transform.position = Vector3.MoveTowards(transform.position, target.position, 15.0f);
	}


    void OnTriggerEnter(Collider other)
    {
        print(other.GetComponent<Collider>().name);
        // Only a hit on Ch01 costs 0.8 health and spawns the particle; any other contact just
        // destroys the bullet.
        if (other.GetComponent<Collider>().name == "Ch01")
        {
            print("p");
            pc.Health -= 0.8f;
            Instantiate(BodyParticle, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    void OnCollisionEnter(Collision other)
    {
        print(other.collider.name);
        if (other.collider.name == "Ch01")
        {
            pc.Health -= 0.8f;
            Instantiate(BodyParticle, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    void OnCollisionStay(Collision other)
    {
        Destroy(gameObject);
    }

    void OnCollisionExit(Collision other)
    {
        Destroy(gameObject);
    }
}
