using UnityEngine;
using UnityEngine.UI;

public class time_manger : MonoBehaviour
{   
    string in_game_time;
    public Text time_text;
    public Text end_game_time_text;

    float start_time;

    GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // The clock counts from this component's Start, not from application launch.
        start_time = Time.time;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void LateUpdate()
    {
        float t = Time.time - start_time;

        // For example, t = 125.5 gives "02" and "05.50", which displays as "02.05.50".
        string mins = ((int)t / 60).ToString("00");
        string secs = (t % 60f).ToString("00.00");

        in_game_time = mins + "." + secs;

        time_text.text = in_game_time;


    }
}
