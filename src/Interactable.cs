using UnityEngine;
using TMPro;

/// <summary>
/// The base of all objects (most) that interact with the spark
/// </summary>
public class Interactable : MonoBehaviour
{
    /// <summary>
    /// Plays on death
    /// </summary>
    public GameObject deathParticles;

    /// <summary>
    /// Plays on death
    /// </summary>
    public GameObject deathSound;
    
    /// <summary>
    /// Multiplies scale (kinda)
    /// </summary>
    public float minSize = 1;

    /// <summary>
    /// Multiplies scale (kinda)
    /// </summary>
    public float maxSize = 1;

    /// <summary>
    /// Randomize scale
    /// </summary>
    public virtual void Start()
    {
        // This multiplies the existing scale. Equal min and max (default 1) leave it unchanged.
        transform.localScale *= Random.Range(minSize, maxSize);
    }

    /// <summary>
    /// The default does nothing. Subclasses react when the spark touches them.
    /// </summary>
    public virtual void OnSparkCollision(Spark spark) { }

    /// <summary>
    /// Stops the particle loop and instintiates the prefabs for the death
    /// </summary>
    protected virtual void Death()
    {
        // This requires a ParticleSystem on this object. Ending the loop lets live particles fade
        // out, and the object is not destroyed here.
        var mod = GetComponent<ParticleSystem>().main;
        mod.loop = false;

        if(deathParticles != null) Instantiate(deathParticles, transform.position, transform.rotation);
        if(deathSound != null) PlaySoundOnce(deathSound);
    }

    public void PlaySoundOnce(GameObject sound)
    {
        if(sound != null)
        {
            GameObject soundObj = Instantiate(sound, transform.position, Quaternion.identity);
            // The copy removes itself when the sound ends. A null sound is skipped.
            soundObj.AddComponent<DestroyOnSoundFinish>();
        }
    }
}
