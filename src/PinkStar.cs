/*
 * Acts like Star when the spark touches it: it deals damage and dies.
 */
using UnityEngine;

public class PinkStar : Star {
    
    public override void OnSparkCollision(Spark spark)
    {
        base.OnSparkCollision(spark);
    }
}
