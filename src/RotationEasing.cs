using UnityEngine;

/// <summary>
/// RotationEasingコンポーネント.
/// Rotationのイージングを制御するクラス.
/// Rotation方向が反対だとエラーがおきるかも。
/// </summary>
public class RotationEasing : ParentEasing {
	//Start
	private Vector3 beginEulerAngle = Vector3.zero;
	//End
	private Vector3 endEulerAngle = Vector3.zero;
	//Start-Endの差
	private Vector3 diffAngle = Vector3.zero;
	//経過時間
	private float elapsedTime = 0f;

	/// <summary>
	/// RotationEasingコンポーネント.
	/// </summary>
	public RotationEasing () {
	}

	/// <summary>
	/// RotationEasingのイージングを開始.
	/// </summary>
	/// <param name="_endEulerAngle">終了eulerAngle値.</param>
	/// <param name="_duration">Duration.</param>
	/// <param name="_easingType">イージングタイプ.</param>
	public void Easing(Vector3 _endEulerAngle,float _duration,EasingType _easingType){
		// The start is read in local space before the deltas are computed.
		beginEulerAngle = transform.localEulerAngles;
		endEulerAngle = _endEulerAngle;
		duration = _duration;
		easingType = _easingType;

		diffAngle = new Vector3 (AdjustDiffValue(endEulerAngle.x - beginEulerAngle.x) , AdjustDiffValue(endEulerAngle.y - beginEulerAngle.y) , AdjustDiffValue(endEulerAngle.z - beginEulerAngle.z));
		// The whole delta is kept here; each frame scales it by that frame's deltaTime.
		// With delta 90 and duration 2 at a deltaTime of 0.02, that step is 0.9 degrees.
		elapsedTime = 0f;

		DoEasing ();

		updateDelegate += RotationUpdate;
	}

	/// <summary>
	/// Rotation更新.
	/// </summary>
	private void RotationUpdate(){
		// Rotate adds this step each frame rather than setting an absolute angle.
		float step = Mathf.Min (deltaTime, duration - elapsedTime);
		if (step <= 0f) {
			return;
		}
		elapsedTime += step;
		float rate = step / duration;
		mTran.Rotate (diffAngle.x * rate , diffAngle.y * rate , diffAngle.z * rate );
	}

	/// <summary>
	/// EulerAngle値の調整.
	/// 時計回りか反時計回りか。
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="_value">Value.</param>
	private float AdjustDiffValue(float _value){
		// Wraps the difference into -180..180 so the turn takes the shorter way. A delta of 270
		// becomes -90, and -300 becomes 60.
		if (_value > 180) {
			_value -= 360;
		} else if (_value < -180) {
			_value += 360;
		}
		return _value;
	}

}
