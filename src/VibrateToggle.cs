/*
 * Keeps the vibration setting in sync with DataManager; the first child is shown when vibration is
 * off, and turning it on vibrates once.
 */
using UnityEngine;

public class VibrateToggle : MonoBehaviour
{    
    private bool _on = true;
    
    private void Awake() 
    {
        _on = DataManager.GetVibrating();
        transform.GetChild(0).gameObject.SetActive(!_on);
    }

    public void ToggleVibrate()
    {
        _on = !_on;
        if (_on)
        {
            Handheld.Vibrate();
        }
        DataManager.SetVibrating(_on);
        transform.GetChild(0).gameObject.SetActive(!_on);
    }
}
