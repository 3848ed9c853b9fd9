using UnityEngine;
using System.Collections;

public static class CoroutineUtil {
	/// <summary>
	/// Waits on realtimeSinceStartup, so it ends even while timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time){
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}
