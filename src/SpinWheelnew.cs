using UnityEngine;

/// <summary>
/// One number wheel of ten digits. Wheel 1, 2 and 3 stop one after another, when the highlight
/// shows their digit (5 s, 6 s, 7.6 s after the spin starts).
/// </summary>
public class SpinWheelnew : MonoBehaviour {
	public int temp; // the digit the wheel turns to
	public float degreesPerNumber = 36f;
	static readonly float[] spinTimes = { 5.0f, 6.0f, 7.6f };

	public void startRotation(string number, int wheel) {
		float time = spinTimes[System.Math.Max(0, System.Math.Min(wheel, spinTimes.Length) - 1)];
		LeanTween.cancel(gameObject);
		// Whole turns before the stop, more for the later wheels.
		LeanTween.rotateZ(gameObject, Angle(number) - 360f * (3 + wheel), time);
	}

	public void startRotationImmediate(string number, int wheel) {
		LeanTween.cancel(gameObject);
		transform.localEulerAngles = new Vector3(0f, 0f, Angle(number));
	}

	float Angle(string number) {
		return -degreesPerNumber * int.Parse(number);
	}
}
