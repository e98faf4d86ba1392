/*
 * Takes 0.2 health from the player on every physics step that the Ch01 collider stays inside this
 * trigger, and spawns a body particle here each time.
 */
using UnityEngine;

public class SwardScript : MonoBehaviour
{
    GameObject player;
    TPSA_PlayerController pc;
    public GameObject BodyParticle;

    // Use this for initialization
    void Start () {
        player = GameObject.Find("Character01");
        pc = player.GetComponent<TPSA_PlayerController>();
    }
    
    // Update is called once per frame
    void Update () {
        
	}
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().name == "Ch01")
        {
            pc.Health -= 0.2f;
            Instantiate(BodyParticle, transform.position, Quaternion.identity);
        }
    }
}
