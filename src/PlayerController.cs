/*
 * Pushes a Rigidbody with force from the horizontal and vertical input axes, hides each "Pick Up"
 * trigger it touches, and keeps a count label, showing a win message at twelve.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// At the default of 0 the applied force is zero, so nothing moves until a speed is set.
    /// </summary>
    public float speed = 0;
    public Text countText;
    public Text winText;

    private Rigidbody rb;
    private int count;

    void Start ()
    {
        rb = GetComponent<Rigidbody>();
        count = 0;
        SetCountText ();
        winText.text = "";
    }

    void FixedUpdate()
    {
        float moveHorizontal = Input.GetAxis ("Horizontal");
        float moveVertical = Input.GetAxis ("Vertical");

        Vector3 movement = new Vector3 (moveHorizontal, 0.0f, moveVertical);

        rb.AddForce (movement * speed);
    }

    void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.CompareTag ("Pick Up"))
        {
            // Deactivating the pickup keeps it from being counted again.
            other.gameObject.SetActive (false);
            count = count + 1;

            SetCountText ();

        }

    }

    void SetCountText()
    {
        countText.text = "Count: " + count.ToString ();

        if (count >= 12)
        {
            winText.text = "You Win!";
        }

    }

}
