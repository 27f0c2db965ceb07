// A plain stand-in for Unity's UI and scene loading, not Unity.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        float fill = 1;

        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static AsyncOperation loading;

        /// <summary>
        /// A bad index fails only later, in Step; Unity refuses it at once.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => loading = new() { scene = sceneBuildIndex };
    }
}
