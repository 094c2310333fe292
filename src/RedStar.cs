using UnityEngine;

public class RedStar : Star {
    /// <summary>
    /// Random arc spread for different tyoes of red star
    /// </summary>
    private float[] possibleSpreads = {0.1f, 0.15f, 0.175f, 0.2f, 0.3f, 0.35f, 0.4f, 0.6f, 0.7f, 0.85f};
    
    public override void Start()
    {
        base.Start();
        var shape = GetComponent<ParticleSystem>().shape;
        // One spread per star. The int Random.Range excludes the max, so every index is valid.
        shape.arcSpread = possibleSpreads[Random.Range(0, possibleSpreads.Length)];
    }
}
