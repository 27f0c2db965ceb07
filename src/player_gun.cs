/*
 * Drives a mouse-aimed gun each physics step. A raycast from the cursor moves the focus marker and
 * turns the object toward the hit point, then the ammo labels are refreshed and holding the left
 * button fires. Shooting is blocked while fire_rate has cleared can_fire for f_rate seconds and
 * while reloading has set is_reloading for reloading_time seconds. When the magazine is empty and
 * reserve remains, the magazine is refilled from total_ammo at once and the reload coroutine only
 * holds off shooting until it ends.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class player_gun : MonoBehaviour
{
    [Header("Gun Specs")]
    public float f_rate;

    public float reloading_time;

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so accuracy 2 gives velocity
    /// offsets of -2, -1, 0 or 1 on x and y.
    /// </summary>
    [Range(1, 5)]
    public int accuracy;

    public int max_magazine_ammo;

    public int total_ammo;

    public int bullet_force;

    public ParticleSystem flash;

    public Rigidbody bullet;

    public int focus_range;

    public AudioClip no_ammo_sound;

    public bool IS_shotgun;

    [Header("Gun UI")]
    public Text current_ammo_text;

    public Text total_ammo_text;



    /// <summary>
    /// Velocity offset for the current shot, overwritten before every bullet.
    /// </summary>
    Vector3 alpha;

    AudioSource ads;

    public bool can_fire;

    public bool is_reloading;

    public int current_ammo;

    short j;

    //where the crosshair is at world space
    public Transform focus;

    void Start()
    {
        // One full magazine is taken out of the reserve at start; with 90 total and a 30-round
        // magazine, 30 are loaded and 60 remain.
        total_ammo -= max_magazine_ammo;
        current_ammo = max_magazine_ammo;
        can_fire = true;
        is_reloading = false;
    }

    void FixedUpdate()
    {
        focuss();

        if (is_reloading)
        {
            current_ammo_text.text = "~~";
        }
        else
        {
            current_ammo_text.text = "" + current_ammo.ToString("00");
        }

        // With nothing loaded and nothing in reserve, a click plays only the empty sound, at a
        // quarter of the source volume.
        if (current_ammo == 0 && total_ammo == 0)
        {
            current_ammo_text.text = "--";

            if (Input.GetMouseButtonDown(0))
            {
                ads = GetComponent<AudioSource>();
                ads.volume = 0.5f;
                ads.clip = no_ammo_sound;
                ads.PlayOneShot(no_ammo_sound, 0.25f);
            }
        }
        total_ammo_text.text = "" + total_ammo.ToString("00");
        if (total_ammo == 0)
        {
            total_ammo_text.text = "--";
        }
        if (current_ammo <= 6)
        {
            current_ammo_text.color = Color.red;
        }
        else
        {
            current_ammo_text.color = Color.white;
        }


        if (Input.GetMouseButton(0))
        {
            // Holding the button fires again as soon as the cooldown clears, so f_rate sets the
            // seconds between shots.
            if (current_ammo > 0 && can_fire && !is_reloading)
            {
                fire();
                StartCoroutine(fire_rate());
            }
            if (current_ammo <= 0)
            {
                if (total_ammo > 0)
                {
                    StartCoroutine(reloading());
                    // Takes a full magazine or whatever reserve is left; with a 30-round magazine
                    // and 12 in reserve, 12 are loaded and the reserve drops to 0.
                    current_ammo = System.Math.Min(max_magazine_ammo, total_ammo);
                    total_ammo -= current_ammo;
                }
            }
        }
    }

    IEnumerator fire_rate()
    {
        can_fire = false;
        yield return new WaitForSeconds(f_rate);
        // The muzzle flash runs for the whole cooldown and is stopped only here.
        flash.Stop();
        can_fire = true;
    }

    IEnumerator reloading()
    {
        is_reloading = true;
        yield return new WaitForSeconds(reloading_time);
        is_reloading = false;
    }

    void fire()
    {
        flash.Play();

        if (IS_shotgun)
        {
            // The spread shot spends up to three rounds, one per pellet, and each pellet gets its
            // own random offset.
            for (j = 1; j <= 3 && current_ammo > 0; j++)
            {
                current_ammo--;
                alpha.x = Random.Range(-accuracy, accuracy);
                alpha.y = Random.Range(-accuracy, accuracy);
                alpha.z = 0f;
                var clone = Instantiate(bullet, transform.position, transform.rotation);
                clone.tag = "Bullet";
                clone.velocity = transform.forward * bullet_force + alpha;
                Destroy(clone.gameObject, 3f);
            }
        }
        else
        {
            current_ammo--;
            alpha.x = Random.Range(-accuracy, accuracy);
            alpha.y = Random.Range(-accuracy, accuracy);
            alpha.z = 0f;
            // The single bullet appears one unit in front of the gun with a fixed orientation,
            // whatever way the gun faces.
            var clone = Instantiate(bullet, transform.position + transform.forward, Quaternion.Euler(new Vector3(0f, 90f, 90f)));
            clone.tag = "Bullet";
            clone.velocity = transform.forward * bullet_force + alpha; 
            Destroy(clone.gameObject, 3f);
        }
    }
    void focuss()
    {
        RaycastHit hit;
        // Only hits within focus_range count; on a miss the marker and the gun's rotation stay as
        // they were.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, focus_range))
        {
            focus.position = hit.point;


            //rotate the player and the gun to where the crosshair is at
            Vector3 relativePos = hit.point - transform.position;
            Quaternion rotation = Quaternion.LookRotation(relativePos);
            // Slerp clamps its factor to 1, so with a 0.02 s step the factor is 2 and the gun
            // snaps to the target in one step.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, 100 * Time.deltaTime);
        }
    }
}
