using UnityEngine;

/// <summary>
/// The first child is the muted icon, shown while music is off.
/// </summary>
public class MusicToggle : MonoBehaviour
{
    private bool _on = true;

    /// <summary>
    /// DataManager loads the save in its Awake, and the scenes make it first.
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
