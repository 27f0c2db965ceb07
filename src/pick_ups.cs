using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Spins in place and, on touching the Player, shows its linked icon and removes itself.
/// </summary>
public class pick_ups : MonoBehaviour
{
    public float rot_speed;
    public Image related_img;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Scaled by deltaTime, so rot_speed is degrees per second.
        transform.Rotate(Vector3.up * rot_speed * Time.deltaTime);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            related_img.gameObject.SetActive(true);
            Destroy(gameObject);
        }
    }
}
