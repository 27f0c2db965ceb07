using UnityEngine;

/// <summary>
/// Moves 0.2 units per held arrow key per frame, independent of frame time.
/// </summary>
public class Mouvement : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        getInput();
    }

    private void getInput()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.position += new Vector3(0, 0, 0.2f);
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.position -= new Vector3(0, 0, 0.2f);
        }
        // Opposite keys held together cancel out; diagonals move faster than straight lines.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.position -= new Vector3(0.2f, 0, 0);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            transform.position += new Vector3(0.2f, 0, 0);
        }

    }
}
