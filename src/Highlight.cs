using UnityEngine;

/// <summary>
/// Winning-number highlight of TC1/DC: one box per wheel (outer, mid, inner) and a frame.
/// </summary>
public class Highlight : MonoBehaviour {
	public GameObject outerHighlight;
	public GameObject midHighlight;
	public GameObject innerHighlight;
	public GameObject frame;

	public void PlayHighlightAnim() {
		frame.SetActive(true);
	}

	public void StopHighlightAnim() {
		Reset();
	}

	public void Reset() {
		outerHighlight.SetActive(false);
		midHighlight.SetActive(false);
		innerHighlight.SetActive(false);
		frame.SetActive(false);
	}
}
