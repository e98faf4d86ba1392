/*
 * Carries one hit: its damage amount and its collider.
 */
using UnityEngine;

public class TPSA_Damage
{
    public float Damage;
    public Collider collider;
}
