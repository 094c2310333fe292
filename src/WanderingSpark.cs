/*
 * A Spark variant that steers toward a goal line. Start turns StartManager's direction and level
 * distance into a goal point, places an invisible collider on layer 10 across the path there, and
 * points the direction indicator at it. Each live frame, obstacles and matter spawn ahead after
 * enough travel, and overlapped Interactables react. UpdateStats then raycasts to the goal; the
 * remaining distance drives score, spawn rate, speed and the win line. CheckBounds culls
 * Interactables beyond spawnRadius. Win unlocks levels and leaves the scene, while Death records
 * best scores.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class WanderingSpark : Spark
{
    #region Headers/properties
    [Header("Wandering Data")]
    public FlashingSprite directionIndicator;

    [Header("Spawning Data")]
    public float startSpawnRate = 1;
    public float endSpawnRate = 1.5f;
    public float spawnRadius = 2;

    [Header("Matter Data")]
    public GameObject matter;
    public int matterDensity = 5;
    public float matterRate = 1;
    public SpawnData[] spawns;

    [Header("Win-Line Data")]
    public GameObject winLine;
    public Gradient winLineColor;
    public string nextLevelID;
    #endregion
    #region Private members
    /// <summary>
    /// This is the position at the end of the previous live frame. Its difference from the current
    /// position gives the movement used for spawn direction, indicator alpha and win drift.
    /// </summary>
    protected Vector3 lastFramePos;
    protected Vector3 posAtLastSpawn;

    private Vector2 _endLevelPos;
    /// <summary>
    /// This flag is cleared when the win line appears, and SpawnObject does nothing afterwards.
    /// </summary>
    private bool _spawning = true;
    private float _currSpawnRate;
    private Vector2 _vel;
    private bool _endlessMode = false;
    private GameObject _winline;
    /// <summary>
    /// This is the distance from the spark to the goal collider along the level direction,
    /// refreshed by UpdateStats.
    /// </summary>
    private float _distance;
    #endregion

    protected override void Start()
    {
        base.Start();
        _currSpawnRate = startSpawnRate;
        // Both positions start at the spawn point, so the first spawn waits for 3/_currSpawnRate
        // units of travel.
        posAtLastSpawn = lastFramePos = transform.position;
        StartCoroutine(CheckBounds());

        SetGoalAtStart();
    }

    protected virtual void SetGoalAtStart()
    {
        Vector3 dir = StartManager.CurrentDirectionToCenter();
        dir /= dir.magnitude;
        if (StartManager.Instance.EndlessMode())
            _endlessMode = true;
        // For example, direction (0,1) and distance 500 put the goal at (0,500).
        _endLevelPos = dir * StartManager.CurrentLevelDistance();
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Rotating by angle−90 turns the line's local x axis perpendicular to dir, so the
        // collider's long side lies across the path.
        Quaternion newRot = Quaternion.Euler(0, 0, angle - 90);
        // The net rotation is angle, so the indicator's x axis points along dir, half a unit out
        // from the spark.
        directionIndicator.transform.localRotation = newRot * Quaternion.Euler(0, 0, 90);
        directionIndicator.transform.localPosition = dir / 2;

        GameObject winLine = new GameObject();
        winLine.transform.position = _endLevelPos;
        winLine.transform.rotation = newRot;
        BoxCollider2D col = winLine.AddComponent<BoxCollider2D>();
        // Layer 10 is the only layer UpdateStats' raycast mask (1 << 10) hits.
        winLine.layer = 10;
        winLine.name = "Goal";
        // The line is twice the level distance wide, so the ray along dir still meets it after
        // large sideways drift.
        col.size = new Vector2(StartManager.CurrentLevelDistance() * 2, 0.05f);
    }

    protected override void AfterStartAnimation()
    {
        base.AfterStartAnimation();
        directionIndicator.FadeOut();
    }

    protected override void Update()
    {
        // Once the spark is not alive after Win or Death, movement, spawning and stats stop, and
        // lastFramePos freezes.
        if (IsAlive())
        {
            base.Update();
            CheckSpawnObject();
            CheckForMatter();
            UpdateStats();
            // This must come last so that next frame's delta measures this frame's movement.
            lastFramePos = transform.position;
        }
    }

    protected void CheckForMatter()
    {
        // Get all interable things
        RaycastHit2D[] array = Physics2D.CircleCastAll(transform.position, 0.36f, Vector3.forward); //Match with Spark Collider2D Radius
        Interactable inter;
        foreach (RaycastHit2D item in array)
        {
            // Unity's component bool conversion skips hits without an Interactable. Each
            // overlapped Interactable is told of the collision every frame the cast hits it.
            if (inter = item.collider.GetComponent<Interactable>())
            {
                inter.OnSparkCollision(this);
            }
        }
    }

    protected virtual void UpdateStats()
    {
        Vector3 dir = StartManager.CurrentDirectionToCenter();
        dir /= dir.magnitude;

        float levelDistance = StartManager.CurrentLevelDistance();
        // The ray runs along dir up to 1.5× the level distance against layer 10 only, so
        // endHit.point is where it meets the goal line.
        RaycastHit2D endHit = Physics2D.Raycast(transform.position, dir, levelDistance * 1.5f, 1 << 10);
        _distance = Vector2.Distance(endHit.point, transform.position);
        // Endless mode shows distance covered and normal mode shows distance left. For a level of
        // 500 with 120 left, that is 380 versus 120.
        if (_endlessMode)
            GUIManager.SetScore((int)(levelDistance - _distance));
        else
            GUIManager.SetScore((int)_distance);

        // The win line appears once the spark is within spawnRadius of the goal; for example, with
        // a radius of 2, at distance 1.8.
        if (_distance - spawnRadius <= 0 && _winline == null)
        {
            _spawning = false;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            _winline = Instantiate(winLine, endHit.point, Quaternion.Euler(0, 0, angle + 90));
            ParticleSystem.MainModule mm = _winline.GetComponent<ParticleSystem>().main;
            mm.startColor = winLineColor;
        }
        else if (_winline != null)
        {
            // After it is created, the win line tracks the ray hit each frame, staying on the goal
            // in line with the spark.
            _winline.transform.position = endHit.point;
        }
        else
        {
            // The spawn rate interpolates by progress. With a start of 1, an end of 1.5 and 40%
            // done, it is 1.2, so spawns come every 2.5 units instead of every 3.
            _currSpawnRate = startSpawnRate + (endSpawnRate - startSpawnRate) * DistanceAsPercentage();
            if (StartManager.Instance.EndlessMode())
            {
                // Endless speed grows logarithmically with distance covered: 90 covered adds 1,
                // and 990 covered adds 2.
                currSpeed = speed + Mathf.Log10(1f + (levelDistance - _distance) / 10f);
            }
            else
            {
                currSpeed = speed + (endSpeed - speed) * DistanceAsPercentage();
            }
        }

        Vector3 direction = transform.position - lastFramePos;

        Color col = directionIndicator.GetComponent<SpriteRenderer>().color;
        // The distance between two unit vectors is 0 to 2, so alpha runs from −1 when heading
        // straight at the goal to 1 when heading directly away. It turns positive past 60° off
        // course, and it is 0 when the spark has not moved.
        col.a = Vector3.Distance(direction.normalized, (endHit.point - (Vector2)transform.position).normalized) - 1;
        directionIndicator.GetComponent<SpriteRenderer>().color = col;
    }

    public void Win()
    {
        // Marking the spark dead halts the live Update logic and ends the CheckBounds loop.
        IsAlive(false);
        directionIndicator.gameObject.SetActive(false);
        // Clearing the parent keeps the camera at its current world position while
        // WinGameAnimation drifts the spark.
        Camera.main.transform.parent = null;
        DataManager.UnlockLevel(nextLevelID);
        // length of string - 1
        DataManager.UnlockLevel(nextLevelID.Substring(0, nextLevelID.Length - 1) +
            ((int)char.GetNumericValue(nextLevelID[nextLevelID.Length - 1]) - 1) + "_Endless");
        if (StartManager.Instance.EndlessMode())
            GUIManager.manager.FadeToScene("Start_Endless", 0.3f);
        else
            GUIManager.manager.FadeToScene("Start", 0.3f);

        StartCoroutine(WinGameAnimation());
    }

    private IEnumerator WinGameAnimation()
    {
        // The spark keeps last frame's movement and repeats it every frame until the scene load
        // replaces it.
        _vel = transform.position - lastFramePos;
        while (true)
        {
            transform.position += new Vector3(_vel.x, _vel.y);
            yield return new WaitForEndOfFrame();
        }
    }

    protected void CheckSpawnObject()
    {
        // The threshold is 3/_currSpawnRate units: a rate of 1 spawns every 3 units and 1.5 every
        // 2. A zero rate gives an infinite threshold.
        if (Vector3.Distance(transform.position, posAtLastSpawn) > 3 / _currSpawnRate)
        {
            SpawnObject(matterRate);
            posAtLastSpawn = transform.position;
        }
    }

    /// <summary>
    /// Weighted roll over the SpawnData entries whose distance window contains distFromStart; the
    /// last array entry is the fallback and is never weighed.
    /// </summary>
    protected void SpawnObject(float matterSpawnRate = 2)
    {
        if (_spawning)
        {
            float distFromStart = StartManager.CurrentLevelDistance() - _distance;
            bool[] spawnsInRange = new bool[spawns.Length];
            for (int i = 0; i < spawns.Length; i++)
            {
                if (spawns[i].minDistance <= distFromStart && spawns[i].maxDistance >= distFromStart)
                {
                    spawnsInRange[i] = true;
                }
            }

            // Rolling for object spawn
            int frequencyTotal = 0;
            for (int i = 0; i < spawns.Length; i++)
            {
                if (spawnsInRange[i])
                {
                    // The fallback's frequency counts toward the total when it is in range. For
                    // example, with A=3, B=2 and a fallback C=5, rolls below 3 pick A, below 5
                    // pick B, and the rest fall through to C.
                    frequencyTotal += spawns[i].frequencey;
                }
            }

            float randSpawn = Random.Range(0, (float)frequencyTotal);

            GameObject objToSpawn = null;

            int freqTotal = 0;
            bool stopSpawnDecision = false;

            for (int i = 0; i < spawns.Length; i++)
            {
                if (spawnsInRange[i] && i < spawns.Length - 1)
                {
                    if (!stopSpawnDecision && spawns[i].frequencey + freqTotal > randSpawn)
                    {
                        objToSpawn = spawns[i].obj;
                        stopSpawnDecision = true;
                    }
                    else
                    {
                        freqTotal += spawns[i].frequencey;
                    }
                }
                else if (!stopSpawnDecision && i == spawnsInRange.Length - 1)
                {
                    objToSpawn = spawns[spawns.Length - 1].obj;
                }
            }
            Instantiate(objToSpawn, GetRandomSpawnPosition(transform.position), GetRandomZRotation());

            // Frequency for matter, currently hard to controll
            randSpawn = Random.Range(0, matterSpawnRate + 1);
            // The float roll is floored, so a matterRate of 1 gives 0 or 1 piece, and 2 only on
            // the inclusive upper bound.
            for (int i = 0; i < Mathf.FloorToInt(randSpawn); i++)
            {
                GameObject mat = Instantiate(matter, GetRandomSpawnPosition(transform.position), GetRandomZRotation());
                mat.GetComponent<Matter>().SetDensity(matterDensity);
            }
        }
    }

    private Vector3 GetRandomSpawnPosition(Vector3 from)
    {
        _vel = from - lastFramePos;
        // Atan2(x, −y) + 270 equals the movement heading; moving along +x gives 90 + 270 = 360.
        // Spawns land spawnRadius ahead, within ±45° of that heading.
        float angle = Mathf.Rad2Deg * Mathf.Atan2(_vel.normalized.x, -_vel.normalized.y);
        angle = angle + 270;

        Vector3 newPos = from;
        float randomSpawnAngle = Random.Range(-45f, 45f);

        newPos.x += Mathf.Cos(Mathf.Deg2Rad * (angle + randomSpawnAngle)) * spawnRadius;
        newPos.y += Mathf.Sin(Mathf.Deg2Rad * (angle + randomSpawnAngle)) * spawnRadius;

        return newPos;
    }

    private Quaternion GetRandomZRotation()
    {
        // The integer overload yields whole degrees from 0 to 359.
        return Quaternion.Euler(0, 0, Random.Range(0, 360));
    }

    private IEnumerator CheckBounds()
    {
        // A three-second grace period passes before culling starts.
        yield return new WaitForSeconds(3);
        while (IsAlive())
        {
            foreach (Interactable obj in FindObjectsOfType<Interactable>())
            {
                // Spawns land at exactly spawnRadius, so objects are removed once the spark's
                // travel leaves them farther than that.
                if (Vector3.Distance(obj.transform.position, transform.position) > spawnRadius)
                {
                    Destroy(obj.gameObject);
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public override void Death()
    {
        // This is the distance covered from the start, the same measure the endless score shows.
        float distFromStart = StartManager.CurrentLevelDistance() - _distance;
        if (_endlessMode)
        {
            string activeSceneName = SceneManager.GetActiveScene().name;
            // In endless mode the best is kept per scene. A new best is saved, flagged through
            // StartManager and submitted as a score; otherwise the flag is cleared.
            if (DataManager.GetBestScore(activeSceneName) < distFromStart)
            {
                DataManager.SetBestScore(activeSceneName, (int)distFromStart);
                StartManager.NewRecord(true, activeSceneName);
                StartManager.SetGooglePlayScore(activeSceneName, (int)distFromStart);
            }
            else
            {
                StartManager.NewRecord(false, string.Empty);
            }
        }
        else if (DataManager.GetBestDistance() < distFromStart)
        {
            // The global best distance updates only in the scene StartManager reports as the
            // furthest.
            if (SceneManager.GetActiveScene().name == StartManager.CurrentFurthestScene())
                DataManager.SetBestDistance((int)distFromStart);
        }
        base.Death();
    }

    protected void SetCurrentSpawnRate(float rate)
    {
        _currSpawnRate = rate;
    }

    public float DistanceAsPercentage()
    {
        // This is progress from 0 at the start to 1 at the goal; for a level of 500 with 120 left,
        // it is 0.76.
        return 1 - _distance / StartManager.CurrentLevelDistance();
    }
}
