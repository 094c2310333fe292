using UnityEngine;

/// <summary>
/// The first child is the muted icon, shown while music is off.
/// </summary>
public class MusicToggle : MonoBehaviour
{
    private bool _on = true;

    /// <summary>
    /// Awake runs before other Starts, so data may still be null here; IsMusicEnabled then reports
    /// true.
    /// </summary>
    void Awake()
    {
        _on = DataManager.IsMusicEnabled();
        transform.GetChild(0).gameObject.SetActive(!_on);
    }

	public void ToggleMusic()
	{
        _on = !_on;
        DataManager.SetMusicToggle(_on);
        transform.GetChild(0).gameObject.SetActive(!_on);
        StartManager.Instance.ToggleMusic();
	}
}
