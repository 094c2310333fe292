using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// This is the player's trail. HP drives the emission of both the trail and the head, so on-screen
/// size reflects health.
/// </summary>
public class Spark : MonoBehaviour
{
    /// <summary>
    /// Static instance of spark
    /// </summary>
    public static Spark Instance;

    /// <summary>
    /// The whole head part with particles and such
    /// </summary>
    [Header("Prefabs")]
    public ParticleSystem head;
    /// <summary>
    /// Plays on death
    /// </summary>
    public GameObject deathParticles;
    /// <summary>
    /// Plays on death
    /// </summary>
    public GameObject deathSound;
    /// <summary>
    /// Plays on hit
    /// </summary>
    public GameObject hitSound;
    /// <summary>
    /// Object respesents the sound of the stream
    /// </summary>
    public GameObject musicTrack;
    /// <summary>
    /// Start particles
    /// </summary>
    public GameObject startParticles;
    /// <summary>
    /// Scalar to apply to the music
    /// </summary>
    public float musicSpeed = 1f;

    /// <summary>
    /// Scene to change to after win
    /// </summary>
    public string sceneOnEnd = "Start";

    /// <summary>
    /// Time before start is called after we good ol' particles
    /// </summary>
    [Header("Start")]
    public float startDelay = 2f;
    
    /// <summary>
    /// Should vibrate
    /// </summary>
    private bool _isVibrating = true;

    /// <summary>
    /// Speed of movement
    /// </summary>
    [Header("Stats")]
    public float speed = 1f;

    /// <summary>
    /// Speed after win
    /// </summary>
    public float endSpeed = 1f;

    /// <summary>
    /// Faster to catch up
    /// </summary>
    public float acceleration = 1f;

    /// <summary>
    /// Aspects of spark
    /// </summary>
    public float maxEmission = 200f;
    /// <summary>
    /// Emission is scaled by HP/maxHP, so maxHP must be nonzero.
    /// </summary>
    public int maxHP = 200;
    public int startHP = 100;

    /// <summary>
    /// Health HP
    /// </summary>
    private int _currHp;

    /// <summary>
    /// DIRECTION TO MOVE TOWARDS
    /// </summary>
    private Vector3 _moveToDir;

    /// <summary>
    /// Current speed of movement
    /// </summary>
    protected float currSpeed;

    /// <summary>
    /// The current boost speed
    /// </summary>
    private float _boostSpeed;

    /// <summary>
    /// The coroutine lowering the current boost
    /// </summary>
    private Coroutine _boosting;

    /// <summary>
    /// Alive
    /// </summary>
    private bool isAlive;

    /// <summary>
    /// Set the static instance, setup starting hp
    /// </summary>
    protected virtual void Start()
    {
        _currHp = startHP;
        _isVibrating = DataManager.GetVibrating();

        // This is set in Start, and only the last Spark to start is kept. Objects reading it in
        // Awake must be created afterward.
        Instance = this;

        // Both emitters stay at zero until the start animation ends, which hides the trail during
        // the intro.
        var emi = GetComponent<ParticleSystem>().emission;
        emi.rateOverTime = 0;

        var emiTip = head.GetComponent<ParticleSystem>().emission;
        emiTip.rateOverTime = 0;

        if (startParticles != null)
            StartCoroutine(StartAnimation());
        else
            AfterStartAnimation();
    }

    /// <summary>
    /// Instantiates and delays removing start
    /// </summary>
    /// <returns></returns>
    protected IEnumerator StartAnimation()
    {
        Instantiate(startParticles);

        // Vibrates once when the intro starts and once when it ends.
        if(_isVibrating) Handheld.Vibrate();
        yield return new WaitForSeconds(startDelay);
        if (_isVibrating) Handheld.Vibrate();
        
        AfterStartAnimation();
        yield return null;
    }

    /// <summary>
    /// Sets all of those variables beforehand lol
    /// </summary>
    protected virtual void AfterStartAnimation()
    {
        currSpeed = speed;

        var emi = GetComponent<ParticleSystem>().emission;
        // With startHP 100, maxHP 200 and maxEmission 200, the trail emits 100 per second and the
        // head 1 + 40*0.5 = 21.
        emi.rateOverTime = maxEmission * ((float)startHP / maxHP);

        var emiTip = head.GetComponent<ParticleSystem>().emission;
        emiTip.rateOverTime = 1 + maxEmission / 5 * ((float)startHP / maxHP);

        // Move does nothing until this point.
        isAlive = true;

        if (DataManager.IsMusicEnabled() && musicTrack != null)
        {
            // The music is parented to the spark, so it follows the spark and is removed along
            // with it.
            GameObject newMusicTrack = Instantiate(musicTrack, transform);
            AudioSource source = newMusicTrack.GetComponent<AudioSource>();
            source.pitch = musicSpeed;
        }
    }

    /// <summary>
    /// Move
    /// </summary>
    protected virtual void Update()
    {
        Move();
    }

    /// <summary>
    /// (Not very good) follow behavior
    /// </summary>
    public virtual void Move()
    {
        if (isAlive)
        {
            try
            {
                // GetTouch(0) throws ArgumentException when no finger is down, and the catch falls
                // back to the mouse. The touch direction only updates while the finger moves.
                if (Input.GetTouch(0).deltaPosition != Vector2.zero)
                {
                    _moveToDir = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position) - transform.position;
                    // ScreenToWorldPoint keeps the camera depth, so z is cleared to keep movement
                    // in the plane.
                    _moveToDir.z = 0;
                }
            }
            catch (System.ArgumentException)
            {
                Vector3 newMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                _moveToDir = newMousePos - transform.position;
                _moveToDir.z = 0;
            }

            // Each frame covers a fraction of the gap, so speed grows with distance to the
            // pointer. With acceleration 1.5 at 60 fps, that is 1/60 of the gap.
            transform.position = Vector2.Lerp(transform.position, _moveToDir + transform.position, Time.deltaTime * acceleration / 1.5f);
            // The boost is added per frame and is not scaled by deltaTime. A zero direction
            // normalizes to zero, so there is no movement.
            transform.position += _moveToDir.normalized * _boostSpeed;
            // The steady part of the motion is currSpeed*3 units per second.
            transform.position += _moveToDir.normalized * currSpeed * 3 * Time.deltaTime;
        }
    }

    /// <summary>
    /// Make bigger! Growwww
    /// </summary>
    /// <param name="growth"></param>
    public void Grow(int growth)
    {
        var emi = GetComponent<ParticleSystem>().emission;
        // HP is capped at maxHP. Reaching exactly maxHP takes the else branch, with the same
        // result.
        if (_currHp + growth < maxHP)
        {
            _currHp += growth;
            emi.rateOverTime = maxEmission * ((float)_currHp / maxHP); 
        }
        else
        {
            _currHp = maxHP;
            emi.rateOverTime = maxEmission;
        }

        // The GUI gets a fraction between 0 and 1 of maxHP.
        GUIManager.SetHP((float)_currHp / maxHP);

        var emiTip = head.GetComponent<ParticleSystem>().emission;
        emiTip.rateOverTime = 1 + maxEmission / 5 * ((float)_currHp / maxHP);
    }

    /// <summary>
    /// Back to normal!
    /// </summary>
    /// <param name="damage"></param>
    public void Damage(int damage)
    {
        if(_isVibrating) Handheld.Vibrate();
        if(hitSound != null) PlaySoundOnce(hitSound);

        // There is no lower clamp here, so HP can fall below zero.
        _currHp -= damage;
        var emi = GetComponent<ParticleSystem>().emission;
        emi.rateOverTime = maxEmission * ((float)_currHp / maxHP);

        // Shake strength grows with damage: 5 damage gives 0.01.
        StartCoroutine(CameraAnimtor.CameraShake(.25f, damage / 500f));

        // Only HP below zero kills, so exactly 0 HP is still alive.
        if (_currHp < 0) Death();

        var emiTip = head.GetComponent<ParticleSystem>().emission;
        emiTip.rateOverTime = 1 + maxEmission / 5 * ((float)_currHp / maxHP);
        GUIManager.SetHP((float)_currHp / maxHP);
    }

    /// <summary>
    /// Moves in direction s quick
    /// </summary>
    /// <param name="speed"></param>
    /// <param name="lifeTime"></param>
    public void SpeedBoost(float speed, float lifeTime)
    {
        // A new boost overwrites the current speed and replaces the coroutine lowering it.
        _boostSpeed = speed;
        if (_boosting != null) StopCoroutine(_boosting);
        _boosting = StartCoroutine(Boosting(lifeTime));
    }

    /// <summary>
    /// Decreases the boost speed over its lifetime
    /// </summary>
    /// <param name="lifeTime"></param>
    /// <returns></returns>
    IEnumerator Boosting(float lifeTime)
    {
        while (_boostSpeed > 0)
        {
            // The boost drops by 1/lifeTime per second and lasts about speed*lifeTime seconds. For
            // example, speed 2 with lifeTime 1 lasts about 2 seconds.
            _boostSpeed -= Time.deltaTime / lifeTime;
            yield return new WaitForEndOfFrame();
        }
    }

    public virtual void Death()
    {
        var mod = head.main;
        mod.loop = false;

        // This stops Move and TravelerSpark updates.
        isAlive = false;
        
        if(deathParticles != null) Instantiate(deathParticles, transform.position, transform.rotation);
        if(deathSound != null) PlaySoundOnce(deathSound);

        GUIManager.manager.GameOver();
    }

    /// <summary>
    /// Returns current hp
    /// </summary>
    /// <returns></returns>
    public int GetHP()
    {
        return _currHp;
    }

    /// <summary>
    /// Is the spark alive °-°
    /// </summary>
    /// <returns></returns>
    public bool IsAlive()
    {
        return isAlive;
    }

    /// <summary>
    /// Sets weather the spark is alive or no!
    /// </summary>
    /// <param name="alive"></param>
    public void IsAlive(bool alive)
    {
        isAlive = alive;
    }

    /// <summary>
    /// Plays as seond that destroys on sound finish
    /// </summary>
    /// <param name="sound"></param>
    public void PlaySoundOnce(GameObject sound)
    {
        // There is no null check here, so callers must test the sound first.
        GameObject soundObj = Instantiate(sound, transform.position, Quaternion.identity);
        soundObj.AddComponent<DestroyOnSoundFinish>();
    }
}
