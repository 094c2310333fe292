using UnityEngine;

/// <summary>
/// (poorly named) Class used as the boost in the first level
/// Sounds cool doesn't it?
/// </summary>
public class PinkBoost : Interactable
{
    [Header("Boost")]
    /// <summary>
    /// Plays when the spark is boosted
    /// </summary>
    public GameObject boostSound;

    /// <summary>
    /// The spark's speed boost
    /// </summary>
    public float speed = 1f;

    /// <summary>
    /// How long the spark lasts with the boost
    /// </summary>
    public float lifetime = 1f;

    /// <summary>
    /// Spark for the boost to target (soon)
    /// </summary>
    private Spark _currSpark;

    /// <summary>
    /// Sets the spark to boost and starts the death
    /// </summary>
    /// <param name="spark"></param>
    public void SetBoostTargetAndStartDeath(Spark spark)
    {
        // Only the first spark is stored, so Death runs once even if this is called again.
        if(_currSpark == null)
        {
            _currSpark = spark;
            Death();
        }
    }

    /// <summary>
    /// Boost the spark with the stored stats :)
    /// </summary>
    private void OnDestroy()
    {
        // The boost reaches the spark only when this object is destroyed, not when Death is
        // called, because Death itself destroys nothing.
        if(_currSpark != null)
        {
            _currSpark.SpeedBoost(speed, lifetime);
            PlaySoundOnce(boostSound);
        }
    }
}
