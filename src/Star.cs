using UnityEngine;
using TMPro;

/// <summary>
/// A red star from wandering spark, super basic
/// </summary>
public class Star : Interactable
{
    /// <summary>
    /// How much damage it deals to the spark
    /// </summary>
    public int damage = 1;

    /// <summary>
    /// Destroy collider, damage, die
    /// </summary>
    /// <param name="spark"></param>
    public override void OnSparkCollision(Spark spark)
    {
        // Removing the collider first stops later contacts, so each star deals its damage once.
        Destroy(GetComponent<Collider2D>());
        spark.Damage(damage);
        Death();
    }
}
