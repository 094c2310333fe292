/*
 * Drives the in-game HUD and scene transitions. Start stores this instance in the static manager
 * that the static SetScore and SetHP use, and applies the saved volume. It then fades the
 * full-screen image in and animates the HP bar up to Spark's current health ratio. Leaving a scene
 * goes through FadeOut, which raises the fade alpha while lowering the listener volume, may show
 * an ad, and then loads the target scene. A coin flip in Start decides whether this scene
 * initializes and shows an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.Advertisements;

[System.Serializable]
public class TextSpawn
{
    public string text;
    public float lifetime = 5;
}

public class GUIManager : MonoBehaviour
{
    public static GUIManager manager;

    //Public references
    public Image fade;
    public TextMeshPro score;
    public Image hpBar;
    public Image powerBar;
    public GameObject optionScreen;
    public GameObject loseScreen;

    // Ad
    private bool _playAd = false;
    private string _adID = "YOUR_UNITY_ADS_GAME_ID";

    private void Start()
    {
        AudioListener.volume = DataManager.GetVolume();
        // SetScore and SetHP reach the HUD only through this reference, so they depend on Start
        // having run in the current scene.
        manager = this;
        StartCoroutine(FadeIn(1));
        InitAd();
    }

    IEnumerator FadeIn(float speed = 1)
    {
        Color color = fade.color;
        // Alpha falls by speed per second, so at speed 1 an opaque fade clears in about one
        // second; the final step may take alpha slightly below zero.
        while (color.a > 0)
        {
            color.a -= Time.deltaTime * speed;
            fade.color = color;
            yield return new WaitForEndOfFrame();
        }
        StartCoroutine(StartAnimation());
        yield return null;
    }

    IEnumerator StartAnimation()
    {
        yield return new WaitForFixedUpdate();
        // This is the fill the bar grows to; for example, 30 HP out of 40 gives 0.75.
        float fillAmount = (float)Spark.Instance.GetHP() / Spark.Instance.maxHP;
        float currFill = 0;
        while (manager.hpBar.fillAmount < fillAmount)
        {
            // The fill rises 0.5 per second, so a full bar takes two seconds. The loop stops once
            // SetHP has pushed fillAmount to or past the target.
            currFill += Time.deltaTime / 2;
            SetHP(currFill);
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    public void InitAd()
    {
        float rand = Random.Range(0.0f, 1.0f);
        // Roughly half of scene loads get ads, because the roll is uniform over 0 to 1.
        if (rand > 0.5f)
        {
            Debug.Log("Playing ad");
            _playAd = true;
            Advertisement.Initialize(_adID);
        }
        else
        {
            Debug.Log("Not playing ad");
        }
    }

    public void GameOver()
    {
        manager.hpBar.gameObject.SetActive(false);
        manager.score.gameObject.SetActive(false);
        FadeToScene(Spark.Instance.sceneOnEnd, .3f);
    }

    /// <summary>
    /// Shows an ad if this scene was chosen to play one
    /// </summary>
    public void PlayAd()
    {
        // An ad is shown only when this scene's roll chose one and the ad service reports it is
        // ready.
        if (_playAd && Advertisement.IsReady()) Advertisement.Show("video");
    }

    public void FadeToScene(string newScene, float speed = 1)
    {
        StartCoroutine(FadeOut(speed, newScene));
    }

    public void RestartLevel()
    {
        StartCoroutine(FadeOut(1, SceneManager.GetActiveScene().name));
    }

    private IEnumerator FadeOut(float speed = 1, string newScene = "")
    {
        Color color = fade.color;
        float maxVolume = DataManager.GetVolume();
        while (color.a < 1)
        {
            // Volume and alpha are both scaled by speed, so the volume reaches about zero as the
            // screen turns opaque; at speed 0.3 this takes about 3.3 seconds.
            AudioListener.volume -= Time.deltaTime * speed * maxVolume;
            color.a += Time.deltaTime * speed;
            fade.color = color;
            yield return new WaitForEndOfFrame();
        }
        if (_playAd)
            PlayAd();
        // An empty scene name fades the screen without loading anything.
        if (newScene != string.Empty)
            SceneManager.LoadScene(newScene);
        yield return null;
    }

    public static void SetScore(int score)
    {
        manager.score.text = score.ToString();
    }

    public static void SetHP(float percentage)
    {
        if (percentage < 0)
            percentage = 0;
        if (percentage > 1)
            percentage = 1;
        // The label is the bar's first child. The percentage is truncated, so 0.756 shows as
        // "75%".
        manager.hpBar.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = ((int)(percentage * 100)).ToString() + "%";
        manager.hpBar.fillAmount = percentage;
    }
}
