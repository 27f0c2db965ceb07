/*
 * When spawned, it throws itself along the Player-tagged object's forward-and-up direction, then
 * after timer seconds pushes away every rigidbody within expl_radius and destroys itself a second
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class throw_grenade : MonoBehaviour
{
    Rigidbody rb;
    Transform player;
    public float throw_force;
    public int input_multiplier;
    public int timer;
    public int expl_radius;
    public int expl_force;

    // Start is called before the first frame update
    void Start()
    {

        
        player = GameObject.FindGameObjectWithTag("Player").transform;
        rb = GetComponent<Rigidbody>();

        // The push follows the player's forward plus up, a 45-degree upward throw, and its
        // strength is throw_force plus input_multiplier.
        rb.AddForce((player.forward + player.up) * (throw_force + input_multiplier));


        
        StartCoroutine(wait_to_explode());
    }

    

    IEnumerator wait_to_explode()
    {
        yield return new WaitForSeconds(timer);

        Vector3 expl_pos = transform.position;
        Collider[] items_around = Physics.OverlapSphere(expl_pos, expl_radius);
        foreach (Collider items_near in items_around)
        {
            Rigidbody rb_ = items_near.GetComponent<Rigidbody>();
            if (rb_ != null)
            {
                // The upward modifier of 3 makes the blast lift the objects it pushes as well as
                // shove them outward.
                rb_.AddExplosionForce(expl_force, expl_pos, expl_radius, 3.0f);
            }

            

        }
        // The grenade stays for one more second after the blast before it is removed.
        Destroy(gameObject, 1f);
    }
}
