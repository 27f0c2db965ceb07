using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drains the gauge while the player is nearer than infection_st_dist.
/// </summary>
public class radiation : MonoBehaviour
{
    public Image hud_fill_img;
    public float infection_st_dist;

    private float dst;

    public Transform player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        dst = Vector3.Distance(transform.position, player.position);
        if(dst < infection_st_dist)
        {
            // Drains a fixed 0.01 per frame, not per second, so the rate depends on frame rate;
            // Image clamps fillAmount at zero.
            hud_fill_img.fillAmount -= 0.01f;
        }
    }
}
