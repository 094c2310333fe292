/*
 * Slides an options panel in and out over a fading backdrop. Start records the backdrop's designed
 * colour and then zeroes its alpha. It also loads the saved volume into the slider, parks the
 * panel below the screen at -Screen.height/20 and hides it. OpenMenu flips between opening and
 * closing, and each direction runs a backdrop coroutine and a panel coroutine side by side.
 * IsOptionsMenuOpen reports the current state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

/// <summary>
/// The open flag is static, so it is shared by all instances; Start closes it with the panel.
/// </summary>
public class OptionsManager : MonoBehaviour
{
    public Image optionsBackdrop;
    public RectTransform optionsPanel;
    public Slider slider;

    private static bool _isOptionsMenuOpen;
    /// <summary>
    /// This is the alpha the backdrop fades back up to when the menu opens.
    /// </summary>
    private Color _backdropStartColor;

    void Start()
    {
        _backdropStartColor = optionsBackdrop.color;
        Color col = _backdropStartColor;
        col.a = 0;
        optionsBackdrop.color = col;

        slider.value = DataManager.GetVolume();

        Vector3 optionsCenter = optionsPanel.position;
        optionsCenter.y = -Screen.height / 20f;
        optionsPanel.position = optionsCenter;

        // The first instance to start becomes the static optionsManager, and later instances leave
        // it unchanged.
        if (optionsManager == null)
            optionsManager = this;
        optionsPanel.gameObject.SetActive(false);
        _isOptionsMenuOpen = false;
    }

    public static OptionsManager optionsManager = null;

    /// <summary>
    /// Main option for control panel
    /// </summary>
    public void OpenMenu()
    {
        // Stopping running transitions first keeps an opening pair and a closing pair from
        // fighting when the menu is toggled mid-slide.
        StopAllCoroutines();
        if (_isOptionsMenuOpen)
        {
            _isOptionsMenuOpen = false;
            StartCoroutine(TransitionBackdropOut());
            StartCoroutine(TransitionOptionsMenuOut());
        }
        else
        {
            _isOptionsMenuOpen = true;
            StartCoroutine(TransitionBackdropIn());
            StartCoroutine(TransitionOptionsMenuIn());
        }
    }

    IEnumerator TransitionOptionsMenuIn()
    {
        optionsPanel.gameObject.SetActive(true);
        Vector3 target = transform.position;
        // Each physics step moves the panel 5×deltaTime of the remaining gap toward y = 0, an
        // eased approach. The loop ends once y is no longer below zero.
        target.y = 0;
        while (optionsPanel.position.y < 0)
        {
            optionsPanel.position = Vector3.Lerp(optionsPanel.position, target, Time.deltaTime * 5);
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    IEnumerator TransitionOptionsMenuOut()
    {
        Vector3 target = transform.position;
        target.y = -Screen.height / 20f;
        while (optionsPanel.position.y > target.y)
        {
            // Closing moves the panel at a constant 50 units per second, unlike the eased opening,
            // and disables it on arrival.
            optionsPanel.position = Vector3.MoveTowards(optionsPanel.position, target, Time.deltaTime * 50);
            yield return new WaitForFixedUpdate();
        }
        optionsPanel.gameObject.SetActive(false);
        yield return null;
    }

    IEnumerator TransitionBackdropIn()
    {
        while (optionsBackdrop.color.a < _backdropStartColor.a)
        {
            Color color = optionsBackdrop.color;
            // Alpha changes by 2 per second, so a full 0→1 fade takes about half a second.
            color.a += Time.deltaTime * 2;
            optionsBackdrop.color = color;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    IEnumerator TransitionBackdropOut()
    {
        while (optionsBackdrop.color.a > 0)
        {
            Color color = optionsBackdrop.color;
            color.a -= Time.deltaTime * 2;
            optionsBackdrop.color = color;
            yield return new WaitForFixedUpdate();
        }
        yield return null;
    }

    public static bool IsOptionsMenuOpen()
    {
        return _isOptionsMenuOpen;
    }
}
