using System.Collections;
using UnityEngine;

public class Blackhole : Interactable
{    
    [Header("Blackhole")]
    /// <summary>
    /// Plays when the blackhole takes the player
    /// </summary>
    public GameObject hitSound;

    /// <summary>
    /// Is the spark currently damaging itself on the blackhole
    /// </summary>
    private bool _isDamaging;

    /// <summary>
    /// Damage the spark does per hit
    /// </summary>
    public int damagePerHit = 5;

    /// <summary>
    /// Rate of hits
    /// </summary>
    public float rate = .1f;

    /// <summary>
    /// Sets _isDamaging to true and waits to set it to false (after rate)
    /// </summary>
    /// <param name="spark"></param>
    /// <returns></returns>
    IEnumerator DamageSpark(Spark spark)
    {
        // The flag is set before the hit, so collisions during the wait are ignored and damage
        // lands at most once per rate seconds.
        _isDamaging = true;
        
        if(hitSound != null) PlaySoundOnce(hitSound);
        
        spark.Damage(damagePerHit);
        yield return new WaitForSeconds(rate);
        _isDamaging = false;
    }

    /// <summary>
    /// Damages the spark
    /// </summary>
    /// <param name="spark"></param>
    public override void OnSparkCollision(Spark spark)
    {
        // This can be called on every frame of contact; the flag keeps it to one coroutine at a
        // time.
        if(!_isDamaging) StartCoroutine(DamageSpark(spark));
    }
}
