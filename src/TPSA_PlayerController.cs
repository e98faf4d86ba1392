/*
 * Holds the player's health, which starts at 100 on each new component.
 */
using UnityEngine;

public class TPSA_PlayerController : MonoBehaviour
{
    public float Health = 100;
}
