using UnityEngine;

public class Rotator : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Degrees per second about each axis, e.g. 30° around y every second.
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
    }
}
