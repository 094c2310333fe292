using UnityEngine;
using TMPro;

/// <summary>
/// The most basic of pickups, gives a spark more size
/// </summary>
public class Matter : Interactable
{
    /// <summary>
    /// How much size it gives the spark
    /// </summary>
    public int density = 2;

    /// <summary>
    /// Change size
    /// </summary>
    /// <param name="density"></param>
    public void SetDensity(int density)
    {
        this.density = density;
    }

    /// <summary>
    /// Grow spark and die
    /// </summary>
    /// <param name="spark"></param>
    public override void OnSparkCollision(Spark spark)
    {
        spark.Grow(density);
        // Death runs before Destroy so effects spawn at this position, and the object is gone the
        // same frame.
        Death();
        Destroy(gameObject);
    }
}
