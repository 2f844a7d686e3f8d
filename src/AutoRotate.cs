using UnityEngine;

/// <summary>
/// Loading spinner: turns while its object is shown.
/// </summary>
public class AutoRotate : MonoBehaviour {
	
	public float degreesPerSecond = 360f;
	
	public void activeLoading(bool b) {
		gameObject.SetActive(b);
	}
	
	void Update() {
		transform.Rotate(0, 0, -degreesPerSecond * Time.deltaTime);
	}
}
