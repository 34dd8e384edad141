using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Ends play when an object tagged "Player" enters this trigger.
/// </summary>
public class EndTriggerScript : MonoBehaviour
{
    public GameObject gameOverScreen;

    void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("OnTriggerEnter2D");
        if (collision.gameObject.CompareTag("Player"))
        {
            // End the game and show the game over screen without restarting the scene
            Time.timeScale = 0; // Pause the game
            if (gameOverScreen != null)
            {
                gameOverScreen.SetActive(true); // Show the game over screen
            }
        }
    }

    public void RestartGame()
    {
        // Restart the game by loading the current scene
        Time.timeScale = 1; // Resume the game
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
