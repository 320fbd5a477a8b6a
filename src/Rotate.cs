using UnityEngine;

public class Rotate : MonoBehaviour
{

    /// <summary>
    /// Spins the object around Y, frame-rate independent through deltaTime.
    /// </summary>
    public float rotationSpeed = 45f; // degrees per second

    void Update()
    {
        // Rotate around the Y-axis
        transform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
    }
}
