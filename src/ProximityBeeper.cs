/*
 * While the talkie image is active, measures each frame how far this object is from the tower,
 * picks an audio clip by that distance and starts playback whenever the source is silent.
 */
using UnityEngine;

public class ProximityBeeper : MonoBehaviour
{
    public GameObject talkie_img;
    public AudioClip FarClip;
    public AudioClip mid;
    public AudioClip close;
    public GameObject tower;
    private AudioSource ads;
    private float dist;
    // Start is called before the first frame update
    void Start()
    {
        ads = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (talkie_img.active)
        {
            dist = Vector3.Distance(transform.position, tower.transform.position);
            // At 200 or more no branch matches, so the previous clip stays; a distance of 150
            // selects FarClip.
            if (dist < 30f)
            {
                ads.clip = close;
            }
            else if (dist < 100f)
            {
                ads.clip = mid;
            }else if (dist < 200f)
            {
                ads.clip = FarClip;
            }
            // Play is called only when nothing is playing, so the sound is not restarted every
            // frame.
            if (!ads.isPlaying)
            {
                ads.Play();
            }
        }
    }
}
