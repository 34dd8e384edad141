using UnityEngine;

/// <summary>
/// Same behaviour as BottomPath: scrolls left, picks a random colour and tag, destroyed past x =
/// -20.
/// </summary>
public class TopPath : MonoBehaviour
{
    public float speed = 5f; // Adjust this value to increase/decrease the speed of the path.
    private SpriteRenderer spriteRenderer;
    private BoxCollider2D boxCollider;

    // Define the unique colors
    private Color pink = new Color(1f, 0.75f, 0.8f); // Light Pink
    private Color yellow = Color.yellow;
    private Color black = Color.black;

    void Start()
    {
        // Get the components
        spriteRenderer = GetComponent<SpriteRenderer>();
        boxCollider = GetComponent<BoxCollider2D>();

        // Without a collider the colour and tag are never assigned, so the segment keeps its
        // prefab colour and tag while still scrolling.
        if (boxCollider == null)
        {
            Debug.LogError("BoxCollider2D is missing on the path!");
            return; // Exit if no BoxCollider2D is found
        }

        // Assign a random color and tag to the path
        AssignRandomColor();
    }

    void Update()
    {
        // Move the path to the left at a constant speed
        transform.position += Vector3.left * speed * Time.deltaTime;

        // Destroy the path object when it goes off-screen
        if (transform.position.x < -20f) // You can adjust this x-value as needed
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each colour has a one-in-three chance; two of three outcomes are walkable "Path", one is
    /// "Obstacle".
    /// </summary>
    void AssignRandomColor()
    {
        // Generate a random index to pick between pink, yellow, or black paths
        int randomIndex = Random.Range(0, 3); // 0 = pink, 1 = yellow, 2 = black

        if (randomIndex == 0)
        {
            spriteRenderer.color = pink;
            gameObject.tag = "Path"; // Tag for pink path (walkable)
            boxCollider.isTrigger = false; // Solid collider for pink path
        }
        else if (randomIndex == 1)
        {
            spriteRenderer.color = yellow;
            gameObject.tag = "Path"; // Tag for yellow path (walkable)
            boxCollider.isTrigger = false; // Solid collider for yellow path
        }
        else
        {
            spriteRenderer.color = black;
            // BubbleScript only resets grounding on "Path", so landing on black gives no jump
            // refill.
            gameObject.tag = "Obstacle"; // Tag for black path (obstacle)
            boxCollider.isTrigger = false; // Solid collider for black path
        }

        // Debugging: Check the assigned color and tag
        Debug.Log($"Path color: {spriteRenderer.color}, Tag: {gameObject.tag}, IsTrigger: {boxCollider.isTrigger}");
    }
}
