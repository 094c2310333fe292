using UnityEngine;
using TMPro;

/// <summary>
/// Serializable so Unity can edit and save it in the inspector. The distances are whole units.
/// </summary>
[System.Serializable]
/// <summary>
/// Basic data for things that will (presumably) be spawned
/// </summary>
public class SpawnData
{
    /// <summary>
    /// Object to spawn
    /// </summary>
    public GameObject obj;

    /// <summary>
    /// min y coords away from the spark
    /// </summary>
    public int minDistance;

    /// <summary>
    /// max y coords away from the spark
    /// </summary>
    public int maxDistance;

    /// <summary>
    /// X distance away from the spark
    /// </summary>
    public int frequencey;
}
