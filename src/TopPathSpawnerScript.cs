using UnityEngine;

/// <summary>
/// Spawner that drifts left and places up to maxSpawnCount + 1 segments, counting the one made in
/// Start.
/// </summary>
public class TopPathSpawnerScript : MonoBehaviour
{
    public GameObject path;
    public float spawnRate = 4f; // Adjust as needed
    public int maxSpawnCount = 10;
    public float height = 10f; // Used to set the range for random Y positions
    public float moveSpeed = 2f;

    private float timer = 0f;
    private int spawnCount = 0;

    void Start()
    {
        Spawn(); // Spawn the first obstacle immediately
    }

    void Update()
    {
        // Move the spawner itself to the left
        transform.position += Vector3.left * moveSpeed * Time.deltaTime;

        // Spawn new obstacles at intervals until the max spawn count
        if (spawnCount < maxSpawnCount)
        {
            // A spawn happens on the first frame after timer reaches spawnRate, so the interval is
            // slightly longer than spawnRate.
            if (timer < spawnRate)
            {
                timer += Time.deltaTime;
            }
            else
            {
                Spawn();
                timer = 0f; // Reset timer after spawning
                spawnCount++; // Increment spawn count
            }
        }
    }

    void Spawn()
    {
        // With y = 0 and height 10, segments appear anywhere from -10 to 10.
        float lowestPoint = transform.position.y - height;
        float highestPoint = transform.position.y + height;

        // Spawn the obstacle at a random Y position within the specified height range
        Instantiate(path, new Vector3(transform.position.x, Random.Range(lowestPoint, highestPoint), 0), Quaternion.identity);
    }
}
