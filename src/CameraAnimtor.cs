/*
 * Shakes the main camera from a coroutine: each frame local x and y become random values within
 * ±magnitude, z is kept, and the start position returns after duration seconds.
 */
using UnityEngine;
using System.Collections;

public class CameraAnimtor : MonoBehaviour
{
	private static Camera camera;

	public static IEnumerator CameraShake(float duration, float magnitude)
	{
		camera = Camera.main;
		Vector3 orginialPos = camera.transform.localPosition;
		float elapsed = 0f;
		while (elapsed < duration)
		{
			float x = Random.Range(-1f, 1f) * magnitude;
			float y = Random.Range(-1f, 1f) * magnitude;
			camera.transform.localPosition = new Vector3(x, y, orginialPos.z);
			elapsed += Time.deltaTime;

			yield return null;
		}
		camera.transform.localPosition = orginialPos;
	}
}
