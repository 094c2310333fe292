/*
 * Drives the spark rightward each frame at a pace that grows with its distance from the origin,
 * while the mouse steers only its height.
 */
using UnityEngine;

public class TravelerSpark : WanderingSpark {

    protected override void Update()
    {
        if (IsAlive())
        {
            Vector3 pos = Vector2.Lerp(transform.position, Camera.main.ScreenToWorldPoint(Input.mousePosition), Time.deltaTime * speed);
            // At distance 100 from the origin the rate is 8 + 2·10/10 = 10 units per second, so x
            // keeps rising whatever the mouse does.
            pos.x = transform.position.x + Time.deltaTime * (8 + 2 * Mathf.Sqrt(transform.position.magnitude) / 10);
            transform.position = pos;
            
            if(Vector3.Distance(transform.position, posAtLastSpawn) > 3 / startSpawnRate)
            {
                SpawnObject(2f);
                posAtLastSpawn = transform.position;
            }


            CheckForMatter();
            UpdateStats();
            lastFramePos = transform.position;

        }
    }
}
