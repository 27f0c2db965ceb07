/*
 * Starts loading the scene at build index num as soon as the object starts, and until the load
 * finishes it shows progress each frame on a fill bar and as a percentage while the loading label
 * fades in and out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class SCENE_LOADER : MonoBehaviour
{
    public Image LoadBar;
    public Text number_txt;
    public Text loading_text;

    public int num;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(scenesloader(num));
    }

    IEnumerator scenesloader(int num)
    {

        AsyncOperation asyn = SceneManager.LoadSceneAsync(num);

        while (!asyn.isDone) {

            // Unity reports load progress only up to 0.9 before scene activation, so this rescales
            // it to 0..1; a raw 0.45 becomes 0.5 and is shown as 50%.
            float progress = Mathf.Clamp01(asyn.progress / .9f);
            LoadBar.fillAmount = progress;
            number_txt.text = "" + progress * 100 + "%";
            loading_text.color = new Color(loading_text.color.r, loading_text.color.g, loading_text.color.b, Mathf.PingPong(Time.time, 1));

            yield return null;
    }
}
}
