using UnityEngine;
using TMPro;

/// <summary>
/// Gives gravity to a spark upon touch
/// </summary>
[RequireComponent(typeof(CircleCollider2D))]
public class GravityRadius : Interactable
{
    /// <summary>
    /// Radius of the parent gravity-radiusing object
    /// </summary>
    private float radius;

    /// <summary>
    /// Multiplies the pull
    /// </summary>
    [Header("Gravity")]
    public float strengthMultiplyer = 1f;

    /// <summary>
    /// Gets radius
    /// </summary>
    public override void Start()
    {
        // This is the collider's local radius, read once. base.Start is not called, so this
        // object's scale is never randomized.
        radius = GetComponent<CircleCollider2D>().radius;
    }

    /// <summary>
    /// Applies gravity to the spark based on distance
    /// </summary>
    public override void OnSparkCollision(Spark spark)
    {
        // The pull falls off with distance, and the +1 keeps it finite at zero. For example,
        // radius 2 at distance 3 gives 10*2/4 = 5 units per second.
        float gravityMultiplyer = 10 * radius / (Vector2.Distance(transform.position, spark.transform.position) + 1f);
        gravityMultiplyer *= strengthMultiplyer;
        spark.transform.position = Vector3.MoveTowards(spark.transform.position, transform.position, Time.deltaTime * gravityMultiplyer);
    }
}
