using UnityEngine;

/// <summary>
/// Spins an object at a varying speed
/// </summary>
public class SpinningObject : MonoBehaviour
{
    /// <summary>
    /// Current spin speed, picked between minSpeed and maxSpeed
    /// </summary>
    private float _speed;

    /// <summary>
    /// min spin
    /// </summary>
    public float minSpeed = -1f;

    /// <summary>
    /// max spin
    /// </summary>
    public float maxSpeed = 1f;

    // Update is called once per frame
    void Update()
    {
        // Rotation is in degrees per second around z and does not depend on frame rate.
        transform.rotation *= Quaternion.Euler(0, 0, _speed * Time.deltaTime);
    }

    /// <summary>
    /// Set speed
    /// </summary>
    private void Start()
    {
        // Picked once. Negative values spin the other way, so the defaults allow either direction.
        _speed = Random.Range(minSpeed, maxSpeed);
    }
}
