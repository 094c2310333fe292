/*
 * A selectable level tile. Start dims its shader sprite to alpha 100/255 when unlocked or 200/255
 * when locked, and shows the saved best score for sceneName. Update fades the shader toward
 * transparent while the highlight flag is set and back toward 100/255 otherwise. StartLevel loads
 * the scene only for unlocked tiles.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class LevelZone : MonoBehaviour
{
    public TextMeshPro bestScore, newRecordText;
    public GameObject shader;
    public string sceneName;
    public int levelDistance = 500;
    public bool endlessMode;
    public bool unlocked;
    [HideInInspector] public bool newRecord;
    #region Private Members
    bool _hightlighted;
    #endregion

    void Start()
    {
        if (unlocked)
        {
            Color current = shader.GetComponent<SpriteRenderer>().color;
            current.a = 100f / 255;
            shader.GetComponent<SpriteRenderer>().color = current;
        }
        else
        {
            Color current = shader.GetComponent<SpriteRenderer>().color;
            current.a = 200f / 255;
            shader.GetComponent<SpriteRenderer>().color = current;
        }
        if (bestScore != null)
            bestScore.text = DataManager.GetBestScore(sceneName).ToString();
    }

    public void Update()
    {
        Color col = shader.GetComponent<SpriteRenderer>().color;
        if (_hightlighted && col.a > 0)
        {
            col.a -= Time.deltaTime;
            shader.GetComponent<SpriteRenderer>().color = col;
        }
        else if (!_hightlighted && col.a < 100f / 255)
        {
            col.a += Time.deltaTime;
            shader.GetComponent<SpriteRenderer>().color = col;
        }
        // The flag is cleared every frame, so a tile stays lit only while Highlighting keeps being
        // called. Once the calls stop, alpha climbs back to 100/255 at one unit per second.
        _hightlighted = false;
    }

    public void StartLevel()
    {
        if (unlocked)
            SceneManager.LoadScene(sceneName);
    }

    public void Highlighting()
    {
        if (unlocked)
            _hightlighted = true;
    }
}
