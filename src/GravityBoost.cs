using UnityEngine;

/// <summary>
/// The version of GravityRadius used in the first level, it will boost the spark
/// and it causes the boost prefab to despawn
/// </summary>
public class GravityBoost : GravityRadius
{
    /// <summary>
    /// Plays when the boost is grabbed
    /// </summary>
    public GameObject grabSound;

    /// <summary>
    /// If it has already boostd the spark
    /// </summary>
    private bool _set = false;

    /// <summary>
    /// Does regular gravity and, if it hasn't used its boost,
    /// it gives is boost to the spark and calls its death
    /// </summary>
    /// <param name="spark"></param>
    public override void OnSparkCollision(Spark spark)
    {
        base.OnSparkCollision(spark);

        // Gravity applies on every contact, but the boost fires only once and only when the parent
        // has a PinkBoost.
        if (!_set && transform.parent.GetComponent<PinkBoost>())
        {
            PlaySoundOnce(grabSound);
            // The PinkBoost keeps only the first spark it is given, so repeat calls do nothing.
            transform.parent.GetComponent<PinkBoost>().SetBoostTargetAndStartDeath(spark);
            _set = true;
        }
    }
}
