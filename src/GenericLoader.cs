/*
 * Update copies the stored progress into the slider every frame, and SetLoadingTxt writes the
 * caption to the second child's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoader : MonoBehaviour {
	public Slider slider;
	// Loading Content in Terms of Percentage
	public float progress;

	void Update() {
		slider.value = progress;
	}

	public void SetLoadingTxt(string text) {
		transform.GetChild(1).GetComponent<Text>().text = text;
	}

	public void SetProgress(float progress) {
		this.progress = progress;
	}
}
