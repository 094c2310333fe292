using UnityEngine;

/// <summary>
/// Moves in a random direction away from the spark and is spawned from the wandering spark
/// </summary>
public class ShootingStar : Star
{
    /// <summary>
    /// A range to sway left and right
    /// </summary>
    [Header("Sway")]
    public float swayRange;

    /// <summary>
    /// Direction
    /// </summary>
    private Vector3 _dir;

    /// <summary>
    /// speed
    /// </summary>
    private float _speed;

    /// <summary>
    /// Angle range, for the direction
    /// </summary>
    [Header("Shooting Star")]
    [Range(0, 70)]
    public int angleRange = 30;

    /// <summary>
    /// min speed
    /// </summary>
    public float minSpeed = 1f;

    /// <summary>
    /// max speed
    /// </summary>
    public float maxSpeed = 1f;

    /// <summary>
    /// How fast it moves left and right (the actual swaying)
    /// </summary>
    public float swaySpeed = 1f;

    /// <summary>
    /// Set _dir and rot and _speed
    /// </summary>
    public void Awake()
    {
        // Spark.Instance must already be set when this wakes, or this line throws.
        _speed = Random.Range(minSpeed, maxSpeed);
        // _dir is not normalized, so stars spawned farther away move faster. At 4 units away and
        // speed 1, one moves 4 units per second.
        _dir = transform.position - Spark.Instance.transform.position;
        // Rotation only turns the visuals. It does not change _dir.
        transform.localRotation = Quaternion.Euler(0, 0, Random.Range(-angleRange, angleRange));
    }

    /// <summary>
    /// Move 0.o
    /// </summary>
    public void Update()
    {
        // Subtracting _dir moves the star back along the line toward where the spark was at spawn.
        transform.localPosition -= Time.deltaTime * _dir * _speed;
    }

    /// <summary>
    /// Make a shooting death
    /// </summary>
    protected override void Death()
    {
        var mod = GetComponent<ParticleSystem>().main;
        mod.loop = false;

        if(deathParticles != null) Instantiate(deathParticles, transform.position, transform.localRotation);
        // Unlike the base class, the sound copy gets no DestroyOnSoundFinish, and the particles
        // use localRotation.
        if(deathSound != null) Instantiate(deathSound, transform.position, Quaternion.identity);
    }
}
