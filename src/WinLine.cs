using UnityEngine;

public class WinLine : Interactable
{
    /// <summary>
    /// Plays when the game's won
    /// </summary>
    public GameObject winSound;

    /// <summary>
    /// To prevent burst collisions from breaking the win condition
    /// </summary>
    private bool _hasHit = false;

    /// <summary>
    /// Basically win the game
    /// </summary>
    /// <param name="spark"></param>
    public override void OnSparkCollision(Spark spark)
    {
        // Several contacts can arrive in a burst. The flag makes Win and the sound happen once.
        if (!_hasHit)
        {
            // The spark's object must carry a WanderingSpark.
            spark.GetComponent<WanderingSpark>().Win();
            PlaySoundOnce(winSound);
            _hasHit = true;
        }
    }
}
