using System.Collections;
using UnityEngine;

/// <summary>
/// A sprite that flashes while shown, such as the spark's direction indicator during the intro.
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
public class FlashingSprite : MonoBehaviour
{
    /// <summary>
    /// Flashes per second
    /// </summary>
    public float flashSpeed = 2f;

    /// <summary>
    /// Alpha lost per second while fading out
    /// </summary>
    public float fadeSpeed = 1f;

    private SpriteRenderer _sprite;
    private bool _flashing = true;

    void Awake()
    {
        _sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (_flashing)
        {
            Color col = _sprite.color;
            col.a = Mathf.PingPong(Time.time * flashSpeed * 2, 1f);
            _sprite.color = col;
        }
    }

    /// <summary>
    /// Stops the flashing and fades the sprite out
    /// </summary>
    public void FadeOut()
    {
        _flashing = false;
        StartCoroutine(Fade());
    }

    IEnumerator Fade()
    {
        Color col = _sprite.color;
        while (col.a > 0)
        {
            col = _sprite.color;
            col.a -= Time.deltaTime * fadeSpeed;
            _sprite.color = col;
            yield return null;
        }
    }
}
