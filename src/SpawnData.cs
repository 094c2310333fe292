using UnityEngine;
using TMPro;

/// <summary>
/// Basic data for things that will (presumably) be spawned. Serializable so Unity can edit and
/// save it in the inspector. The distances are whole units.
/// </summary>
[System.Serializable]
public class SpawnData
{
    /// <summary>
    /// Object to spawn
    /// </summary>
    public GameObject obj;

    /// <summary>
    /// Least distance from the start at which it spawns
    /// </summary>
    public int minDistance;

    /// <summary>
    /// Greatest distance from the start at which it spawns
    /// </summary>
    public int maxDistance;

    /// <summary>
    /// Weight in the roll among the entries in range
    /// </summary>
    public int frequencey;
}
