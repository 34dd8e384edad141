using UnityEngine;

/// <summary>
/// Player bubble: holding space on a "Path" keeps setting upward velocity; in the air only fresh
/// presses count, up to maxKeyPressesInAir.
/// </summary>
public class BubbleScript : MonoBehaviour
{
    public Rigidbody2D myrigidbody;
    public int upwardSpeed = 15; // Speed of the jump
    public int maxKeyPressesInAir = 2; // Max number of presses when in the air
    public SpriteRenderer bubbleSpriteRenderer;
    public float minXPosition;

    private bool canPressKey = true; // Flag to control when the space can be pressed
    private Color[] colors; // Array for two colors (yellow and pink)
    private int currentColorIndex = 0;
    private int keyPressCount = 0;
    private bool isGrounded = false; // Check if the player is grounded
    private bool isHoldingSpace = false; // Track if the space key is being held

    void Start()
    {
        if (bubbleSpriteRenderer == null)
        {
            bubbleSpriteRenderer = GetComponent<SpriteRenderer>();
        }

        colors = new Color[] { Color.yellow, new Color(1f, 0.75f, 0.8f) }; // Yellow and pink

        // Set the initial color
        bubbleSpriteRenderer.color = colors[currentColorIndex];
    }

    void Update()
    {
        // Check if the space key is held down
        if (Input.GetKey(KeyCode.Space))
        {
            if (isGrounded)
            {
                isHoldingSpace = true; // A hold that lasts past lift-off is no fresh press in the air
                myrigidbody.velocity = Vector2.up * upwardSpeed; // Goes up when space is pressed
            }
            else if (keyPressCount < maxKeyPressesInAir && !isHoldingSpace)
            {
                // Only allow space key press when the button is first pressed, not when holding it
                isHoldingSpace = true;
                myrigidbody.velocity = Vector2.up * upwardSpeed; // Go up in the air
                keyPressCount++;

                if (keyPressCount >= maxKeyPressesInAir)
                {
                    canPressKey = false; // Stop accepting more key presses once the limit is reached
                }
            }
        }
        else
        {
            isHoldingSpace = false; // Reset the flag when space is released
        }

        // Reset key press count when grounded
        if (isGrounded && keyPressCount > 0)
        {
            keyPressCount = 0;
            canPressKey = true; // Allow key presses again when grounded
        }

        // Clamps only the left side; the y position is kept unchanged.
        if (transform.position.x < minXPosition)
        {
            transform.position = new Vector2(minXPosition, transform.position.y);
        }

        // Check for key press when 'C' is pressed
        if (Input.GetKeyDown(KeyCode.C))
        {
            // Change to the next color in the array
            currentColorIndex = (currentColorIndex + 1) % colors.Length;
            bubbleSpriteRenderer.color = colors[currentColorIndex];
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // When player lands on the ground
        if (collision.gameObject.CompareTag("Path"))
        {
            isGrounded = true;
            keyPressCount = 0; // Reset space count when grounded
            canPressKey = true; // Allow space presses again when grounded
        }
    }

    /// <summary>
    /// Leaving any one "Path" clears grounding even if still touching another.
    /// </summary>
    void OnCollisionExit2D(Collision2D collision)
    {
        // When player leaves the ground
        if (collision.gameObject.CompareTag("Path"))
        {
            isGrounded = false;
        }
    }
}
