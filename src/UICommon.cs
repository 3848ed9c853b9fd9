using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Scale tweens, one at a time per object: a new one replaces the running one. They run on real
/// time, so they also play while the game is paused.
/// </summary>
public class UICommon : MonoBehaviour {
	public static UICommon instan;
	private Dictionary<GameObject, Coroutine> dic_Tween = new Dictionary<GameObject, Coroutine>();
	void Awake(){
		if (instan == null) {
			instan = this;
		}
	}

	private void StartTween(GameObject obj, IEnumerator tween){
		Coroutine running;
		if (dic_Tween.TryGetValue (obj, out running)) {
			StopCoroutine (running);
		}
		dic_Tween [obj] = StartCoroutine (tween);
	}

	/// <summary>
	/// Adds step to the x scale every speedDegreeTime seconds of game time, up to 1.
	/// </summary>
	public void ScaleIncreaseX(GameObject obj, float step){
		StartTween (obj, ScaleIncreaseX1 (obj, step));
	}

	IEnumerator ScaleIncreaseX1(GameObject obj, float step){
		while (obj != null) {
			yield return new WaitForSeconds (SpecialParameters.speedDegreeTime);
			Vector3 scale = obj.transform.localScale;
			obj.transform.localScale = new Vector3 (scale.x + step > 1 ? 1 : scale.x + step, scale.y, scale.z);
		}
	}

	/// <summary>
	/// Grows the scale to max, then back to normal, at speed * speedFactor per second.
	/// </summary>
	public void ScaleObjAuto(GameObject obj, float speed, Vector2 max, Vector2 normal, float speedFactor = 1){
		StartTween (obj, ScaleTo (obj, speed * speedFactor, max, normal));
	}

	/// <summary>
	/// Sets the scale to from, then shrinks it to target.
	/// </summary>
	public void ScaleDegree(GameObject obj, float speed, Vector2 target, Vector2 from){
		obj.transform.localScale = new Vector3 (from.x, from.y, obj.transform.localScale.z);
		StartTween (obj, ScaleTo (obj, speed, target));
	}

	IEnumerator ScaleTo(GameObject obj, float speed, params Vector2[] targets){
		foreach (Vector2 target in targets) {
			while (obj != null) {
				Vector3 scale = obj.transform.localScale;
				Vector3 next = Vector3.MoveTowards (new Vector3 (scale.x, scale.y, 0), target, speed * Time.unscaledDeltaTime);
				obj.transform.localScale = new Vector3 (next.x, next.y, scale.z);
				if (next == (Vector3)target) {
					break;
				}
				yield return null;
			}
		}
	}
}
