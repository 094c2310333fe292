using UnityEngine;

/// <summary>
/// Added to a played sound's copy; removes the copy once its sound has finished.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class DestroyOnSoundFinish : MonoBehaviour
{
    private AudioSource _source;

    void Start()
    {
        _source = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (!_source.isPlaying)
        {
            Destroy(gameObject);
        }
    }
}
