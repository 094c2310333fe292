/*
 * Runs the start screen. On start it signs in to the social platform, restores volume, music and
 * each zone's unlocked state from DataManager, fades the buttons in and may switch to the endless
 * start scene. Every frame it watches for a press on an unlocked zone, moves the camera toward the
 * press while ZoomDataUpdates shrinks the camera size from the remaining distance, and starts that
 * zone's level once the size falls below 0.05. Releasing early runs Unzoom back to the start
 * position. Static fields carry the chosen direction, distance and record data to code that reads
 * them through the static getters and NewRecord.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using UnityEngine.SocialPlatforms;

public class StartManager : MonoBehaviour
{
    [HeaderAttribute("Ambiance")]
    public GameObject musicTrack;
    public GameObject zones;
    public AudioSource zoomSound;

    [HeaderAttribute("UI")]
    public Image cameraFade;
    public TextMeshProUGUI bestAttempt;
    public Image optionsButton;
    public Image musicButton;
    public Image vibrateButton;
    public Image leaderboardButton;

    /// <summary>
    /// These are static, so they keep their values after this instance is destroyed by a scene
    /// change and stay readable through the static getters.
    /// </summary>
    private static Vector2 _dirToCenter;
    private static int _currLevelDistance;
    private static string _currentFurthestSceneName;
    private static int _highestLevelDistance;
    private static LevelZone _zoneData;

    /// <summary>
    /// Static, so the endless start scene is forced at most once per run of the app, not on every
    /// return to this scene.
    /// </summary>
    private static bool _firstOpen = true;
    private Vector3 _cameraStartPos;
    private float _startCamZoom;
    private float _maxVolume;
    private float _maxZoomVolume;
    /// <summary>
    /// Set in SetStartData; VolumeSlider calls through it, so it must be assigned before any slider
    /// change.
    /// </summary>
    public static StartManager Instance = null;
    private AudioSource _currTrack;

    [HeaderAttribute("Level Loading")]
    public float zoomSpeed = 5f;
    /// <summary>
    /// _zooming blocks new zone selection until Unzoom clears it; _unzooming stops a second release
    /// from restarting Unzoom.
    /// </summary>
    private bool _zooming;
    private Vector3 _moveToPos;
    private float _camSizeOnStartZoom;
    private bool _unzooming;
    /// <summary>
    /// Written by NewRecord and compared with zone names in SetStartData to show the record label.
    /// </summary>
    private static string _zoneRecordName;
    private bool _endlessMode;

    #region Start/GPGS
    /// <summary>
    /// SetStartData runs before LoadIdealStartScene so the latter's blanking of bestAttempt
    /// overrides the best/highest text written first.
    /// </summary>
    void Start()
    {
        GooglePlayStart();
        SetStartData();
        StartCoroutine(FadeIn(0.55f));
        LoadIdealStartScene();
    }

    private void GooglePlayStart()
    {
        // Sign-in result is only logged; score reporting later checks authenticated itself.
        Social.localUser.Authenticate(success => {
            if (success)
            {
                Debug.Log("LoggedIn");
            }
            else
            {
                Debug.Log("Naw");
            }
        });
    }
    
    public void ShowGooglePlayLeaderboard()
    {
        // Scores for the level 1 endless board are loaded first; the callback opens the
        // leaderboard UI whatever the load result was.
        ILeaderboard lb = Social.CreateLeaderboard();
        lb.id = GPGSIds.leaderboard_level_1_endless;
        lb.LoadScores(result => {
            Social.Active.ShowLeaderboardUI();
        });
    }

    public static void SetGooglePlayScore(string leaderboard, int score)
    {
        // When the user is not signed in, the score is dropped without reporting or retrying.
        if (Social.localUser.authenticated)
        {
            Social.ReportScore(score, leaderboard, (bool success) => {
                // handle success or failure
                if (success)
                {
                    Debug.Log("Set Score");
                }
                else
                {
                    Debug.Log("Naw Score");
                }
            });
        }
    }
    #endregion

    #region Start Methods
    /// <summary>
    /// Starts the cover image fully opaque and lowers its alpha by speed per second, so 0.55 gives
    /// roughly 1.8 seconds. Each button's alpha is set to 1 minus the cover alpha, so the UI
    /// appears as the screen clears.
    /// </summary>
    private IEnumerator FadeIn(float speed = 1f)
    {
        Color c = cameraFade.color;
        c.a = 1f;
        cameraFade.color = c;
        
        while(c.a > 0f)
        {
            c.a -= Time.deltaTime * speed;
            cameraFade.color = c;
            if (bestAttempt != null)
            {
                Color b = bestAttempt.color; 
                b.a = 1f - c.a;
                bestAttempt.color = b;
            }
            if (optionsButton != null)
            {
                Color o = optionsButton.color; 
                o.a = 1f - c.a;
                optionsButton.color = o;
            }
            if (musicButton != null)
            {
                Color o = musicButton.color; 
                o.a = 1f - c.a;
                musicButton.color = o;
                // The first child image of the button copies the button's alpha so its icon fades
                // with it.
                Color m = musicButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                musicButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (vibrateButton != null)
            {
                Color o = vibrateButton.color; 
                o.a = 1f - c.a;
                vibrateButton.color = o;
                Color m = vibrateButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                vibrateButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (leaderboardButton != null)
            {
                Color o = leaderboardButton.color; 
                o.a = 1f - c.a;
                leaderboardButton.color = o;
                Color m = leaderboardButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                leaderboardButton.transform.GetChild(0).GetComponent<Image>().color = m;
                // The leaderboard button has one more nested image, a child of its first child,
                // which is faded as well.
                Color l = leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color;
                l.a = o.a;
                leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = l;
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    private void LoadIdealStartScene()
    {
        // Runs only on the first start of this run and only once the Endless entry is unlocked.
        if(_firstOpen && DataManager.LevelUnlocked("Endless"))
        {
            _firstOpen = false;
            // The load takes effect after this frame, so the code below still runs on the current
            // scene.
            SceneManager.LoadScene("Start_Endless");
        }

        if (bestAttempt != null)
        {
            // On the plain Start scene, unlocking Level_5 hides the best attempt text.
            if (SceneManager.GetActiveScene().name == "Start" && DataManager.LevelUnlocked("Level_5"))
            {
                bestAttempt.text = string.Empty;
            }
        }
    }

    private void SetStartData()
    {
        // Instance is assigned before anything that can call SetMaxVolume through it.
        Instance = this;
        // Saved volume goes both to the listener and to _maxVolume, the value ZoomDataUpdates
        // scales from every frame.
        _maxVolume = AudioListener.volume = DataManager.GetVolume();
        _maxZoomVolume = zoomSound.volume;
        _cameraStartPos = Camera.main.transform.position;
        _startCamZoom = Camera.main.orthographicSize;

        if (DataManager.IsMusicEnabled() && musicTrack != null)
        {
            _currTrack = Instantiate(musicTrack, transform).GetComponent<AudioSource>();
        }

        if (zones != null)
        {
            _endlessMode = zones.transform.GetChild(0).GetComponent<LevelZone>().endlessMode;
        }
        // Load the progress the player have made
        for (int i = 0; i < zones.transform.childCount; i++)
        {
            // Each child of zones must carry a LevelZone; its unlocked flag comes from DataManager
            // by the child's object name.
            LevelZone zone = zones.transform.GetChild(i).GetComponent<LevelZone>();
            zone.unlocked = DataManager.LevelUnlocked(zone.transform.name);
            if (zone.unlocked)
            {
                // Each unlocked zone overwrites these, so the last unlocked child in hierarchy
                // order gives the highest distance and furthest scene.
                _highestLevelDistance = zone.levelDistance;
                _currentFurthestSceneName = zone.sceneName;
            }
        }
        
        if (bestAttempt != null)
        {
            // While no unlocked zone gives a distance the text stays empty.
            if(_highestLevelDistance <= 0)
            {
                bestAttempt.text = string.Empty;
            }
            else
            {
                // For example, a best distance of 120 with a furthest unlocked zone of 300 shows
                // "120/300".
                bestAttempt.text = DataManager.GetBestDistance() + "/" + _highestLevelDistance;
            }
        }

        if (EndlessMode())
        {
            for (int i = 0; i < zones.transform.childCount; i++)
            {
                LevelZone z = zones.transform.GetChild(i).GetComponent<LevelZone>();
                // if it's the zone of the record that the player just 
                //  achieved display that the first attempt was a "newRecord"
                if (z.name == _zoneRecordName)
                {
                    // Only in endless mode, and only for the zone whose name matches the name
                    // passed to NewRecord.
                    z.newRecordText.gameObject.SetActive(true);
                }
            }
        }
    }
    #endregion

    #region Update / Zoom Methods
    void Update()
    {
        // Runs CheckZoom, which ends by calling ZoomDataUpdates, so the camera size follows the
        // camera position every frame.
        CheckZoom();
    }

    private void CheckZoom()
    {
        if (!OptionsManager.IsOptionsMenuOpen())
        {
            // A tiny circle cast at the pointer's world position finds the zone collider under it;
            // nothing is selected while the options menu is open.
            Vector2 ray = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D hit = Physics2D.CircleCast(ray, .01f, Vector3.forward);
            
            if(!_zooming && hit)
            {
                // The hit collider's parent must hold a LevelZone; _zoneData is assigned on any
                // such hit, even when the zone is locked and the press is ignored.
                if ((_zoneData = hit.transform.parent.GetComponent<LevelZone>()) && _zoneData.unlocked)
                {
                    // Touch input
                    try
                    {
                        // With no touch present, GetTouch throws ArgumentException, so the catch
                        // branch handles mouse presses instead.
                        if (Input.GetTouch(0).phase == TouchPhase.Began)
                        {
                            _moveToPos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);
                            _zooming = true;
                            // Stopping every coroutine also ends a FadeIn still in progress before
                            // the zoom starts.
                            StopAllCoroutines();
                            StartCoroutine(Zoom(_moveToPos, zoomSpeed));
                        }
                    }
                    catch(System.ArgumentException)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            _moveToPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                            _zooming = true;
                            StopAllCoroutines();
                            StartCoroutine(Zoom(_moveToPos, zoomSpeed));
                        }
                    }
                }
            }

            // Releasing the button before the zoom finishes reverses it at double speed.
            if (_zooming && !_unzooming && Input.GetMouseButtonUp(0))
            {
                StopAllCoroutines();
                StartCoroutine(Unzoom(_moveToPos, zoomSpeed * 2));
            }
        }
        // Runs even while the options menu is open, so the size and fade keep following the camera
        // position.
        ZoomDataUpdates();
    }

    private void ZoomDataUpdates()
    {
        Color c = cameraFade.color;
        // Fade grows as the camera zooms in. Size 1 gives alpha 0.3, and size 0.3 gives alpha 1,
        // which snaps the size to 0. Larger sizes give alpha 0, so the full volume.
        c.a = Mathf.Clamp01(1.3f - Camera.main.orthographicSize);
        cameraFade.color = c;
        // With a max volume of 0.8 and fade alpha 0.5, the listener volume becomes 0.4; at alpha 1
        // it is silent.
        AudioListener.volume = _maxVolume - (c.a * _maxVolume); // Slowly lower the music volume

        if (c.a >= 1)
        {
            Camera.main.orthographicSize = 0;
        }

        #region Setting the camera to be directed to the selected zone
        Vector3 endPos = _moveToPos;
        endPos.z = Camera.main.transform.position.z;
        Vector3 currPos = Camera.main.transform.position; 

        float startFinish = Vector2.Distance(_cameraStartPos, endPos);
        float currFinish = Vector2.Distance(currPos, endPos);

        // Fraction of the way still to travel: 1 at the start position and 0 at the selected
        // point.
        float dif = currFinish / startFinish;

        // With no distance to cover the ratio is NaN, so the size is left unchanged; on arrival it
        // is 0, which shrinks the size to 0 and ends the zoom.
        if (startFinish != 0)
        {
            // For example, a start size of 5 with half the distance left gives size 2.5.
            Camera.main.orthographicSize = _startCamZoom * dif;
        }

        // Lowering the audio that is played while zooming:
        if (transform.position != _cameraStartPos)
        {
            if (!zoomSound.isPlaying) { zoomSound.Play(); }

            // At dif 1 the pitch is 1 and volume 0; nearer the target the pitch rises toward 2 and
            // the volume toward 1.
            zoomSound.pitch = 2 - dif;
            zoomSound.volume = 1 - dif;
        }
        #endregion
    }

    /// <summary>
    /// Moves the camera toward the pressed point. The size shrink that ends the loop comes from
    /// ZoomDataUpdates, not from this coroutine.
    /// </summary>
    private IEnumerator Zoom(Vector2 moveToPos, float speed)
    {
        // Zoom into the position of the selected Stage and play the music transitions
        Vector3 startPos = Camera.main.transform.position;
        Vector3 endPos = moveToPos;
        endPos.z = Camera.main.transform.position.z;
        _camSizeOnStartZoom = Camera.main.orthographicSize;
        // Used as the lerp factor; it grows by deltaTime times speed, so at speed 5 the camera
        // reaches the target in about 0.2 seconds.
        float elapsedTime = Time.deltaTime;

        while(Camera.main.orthographicSize > .05f)
        {
            #region Button / Buttom text updates
            if (bestAttempt != null)
            {
                Color b = bestAttempt.color; 
                // At the start size the ratio is 1 and alpha 1; with a start size of 5, size 4.2
                // gives a ratio of about 1.19, which raised to the fourth power is about 2, so
                // alpha is near 0 and the buttons vanish early in the zoom.
                b.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                bestAttempt.color = b;
            }
            if (optionsButton != null)
            {
                Color o = optionsButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                optionsButton.color = o;
            }
            if (musicButton != null)
            {
                Color o = musicButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                musicButton.color = o;
                Color m = musicButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                musicButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (vibrateButton != null)
            {
                Color o = vibrateButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                vibrateButton.color = o;
                Color m = vibrateButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                vibrateButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (leaderboardButton != null)
            {
                Color o = leaderboardButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                leaderboardButton.color = o;
                Color m = leaderboardButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                leaderboardButton.transform.GetChild(0).GetComponent<Image>().color = m;
                Color l = leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color;
                l.a = o.a;
                leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = l;
            }
            #endregion

            elapsedTime += Time.deltaTime * speed;

            // Called each zoom frame on the selected zone.
            _zoneData.Highlighting();
            Camera.main.transform.position = Vector3.Lerp(startPos, endPos, elapsedTime);
            
            yield return new WaitForEndOfFrame();
        }

        // Forces the size to exactly 0 once it falls below the 0.05 threshold.
        Camera.main.orthographicSize = 0f;
        
        // Specify what angle the ship should face
        if (EndlessMode())
        {
            // In endless mode the direction points from this object toward the selected zone;
            // otherwise it points from this object toward the world origin.
            _dirToCenter = (_zoneData.transform.position - transform.position).normalized;
        }
        else
        {
            _dirToCenter = (-transform.position).normalized;
        }
        // Stored before StartLevel so the static getters hold the new values when the level loads.
        _currLevelDistance = _zoneData.levelDistance;

        // Loads the actual level
        _zoneData.StartLevel();
        yield return null;
    }

    /// <summary>
    /// Lerps the camera back to the stored start position; ZoomDataUpdates grows the size again as
    /// the remaining distance to _moveToPos nears the full distance.
    /// </summary>
    private IEnumerator Unzoom(Vector2 moveToPos, float speed)
    {
        _unzooming = true;
        // Zoom into the position of the selected Stage and play the music transitions
        Vector3 startPos = Camera.main.transform.position;
        Vector3 endPos = _cameraStartPos;
        float elapsedTime = Time.deltaTime;

        _camSizeOnStartZoom = _startCamZoom;
        // Stops 0.12 short of the start size, since the size only approaches it; the exact value
        // is set after the loop.
        while(Camera.main.orthographicSize < _startCamZoom - .12f)
        {
            #region Button / Buttom text updates
            if (bestAttempt != null)
            {
                Color b = bestAttempt.color; 
                b.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                bestAttempt.color = b;
            }
            if (optionsButton != null)
            {
                Color o = optionsButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                optionsButton.color = o;
            }
            if (musicButton != null)
            {
                Color o = musicButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                musicButton.color = o;
                Color m = musicButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                musicButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (vibrateButton != null)
            {
                Color o = vibrateButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                vibrateButton.color = o;
                Color m = vibrateButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                vibrateButton.transform.GetChild(0).GetComponent<Image>().color = m;
            }
            if (leaderboardButton != null)
            {
                Color o = leaderboardButton.color; 
                o.a = 2f - Mathf.Pow(_startCamZoom / Camera.main.orthographicSize, 4);
                leaderboardButton.color = o;
                Color m = leaderboardButton.transform.GetChild(0).GetComponent<Image>().color;
                m.a = o.a;
                leaderboardButton.transform.GetChild(0).GetComponent<Image>().color = m;
                Color l = leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color;
                l.a = o.a;
                leaderboardButton.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = l;
            }
            #endregion
            
            elapsedTime += Time.deltaTime * speed;
            Camera.main.transform.position = Vector3.Lerp(startPos, endPos, elapsedTime);
            yield return new WaitForEndOfFrame();
        }
        // Clearing both flags here re-enables zone selection in CheckZoom.
        _unzooming = false;
        _zooming = false;
        Camera.main.orthographicSize = _startCamZoom;
        yield return null;
    }

    /// <summary>
    /// These getters expose the static values stored by SetStartData and Zoom; the distance is an
    /// int returned as a float.
    /// </summary>
    public static Vector3 CurrentDirectionToCenter()
    {
        return _dirToCenter;
    }

    public static float CurrentLevelDistance()
    {
        return _currLevelDistance;
    }

    public static string CurrentFurthestScene()
    {
        return _currentFurthestSceneName;
    }

    /// <summary>
    /// Writes to the static _zoneData, which is the zone last hit by the pointer cast in CheckZoom.
    /// </summary>
    public static void NewRecord(bool isNewRecord, string recordName = "")
    {
        _zoneData.newRecord = isNewRecord;
        _zoneRecordName = recordName;
    }

    /// <summary>
    /// If music was disabled at start no track exists, so the first toggle creates one under this
    /// object instead of playing.
    /// </summary>
    public void ToggleMusic()
    {
        if (_currTrack != null)
        {
            if (_currTrack.isPlaying)
            {
                _currTrack.Stop();
            }
            else
            {
                _currTrack.Play();
            }
        }
        else
        {
            _currTrack = Instantiate(musicTrack, transform).GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// ZoomDataUpdates resets the listener volume from _maxVolume every frame, so a new slider
    /// volume must be stored here or it would be overwritten.
    /// </summary>
    public void SetMaxVolume(float volume)
    {
        _maxVolume = volume;
    }

    public bool EndlessMode()
    {
        return _endlessMode;
    }

    #endregion
}
