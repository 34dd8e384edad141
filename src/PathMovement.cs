using UnityEngine;

/// <summary>
/// Moves left at a fixed speed and removes the object once x falls below -20.
/// </summary>
public class PathMovement : MonoBehaviour
{
    public float moveSpeed = 10f; // Speed of the path

    void Update()
    {
        // Move the path to the left (to move towards the player)
        transform.position += Vector3.left * moveSpeed * Time.deltaTime;

        // Destroy the path object once it moves off-screen to the left
        if (transform.position.x < -20f) // Adjust this value as needed
        {
            Destroy(gameObject);
        }
    }
}
