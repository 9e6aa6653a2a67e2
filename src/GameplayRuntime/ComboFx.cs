using UnityEngine;

/// <summary>
/// Counts minion kills in a row. A minion that gets past the hero resets the count; the best
/// combo of the run goes to the result screen.
/// </summary>
public class ComboFx : MonoBehaviour {

	public static ComboFx instance;

	/// <summary>
	/// Combo display (optional): shown from showFromCombo kills on, hidden on a reset.
	/// </summary>
	public GameObject comboDisplay;
	public TextMesh comboLabel;
	public int showFromCombo = 2;

	public int currentCombo;
	public int maximumCombo;

	void Awake() {
		instance = this;
	}

	public void UpdateCombo() {
		currentCombo++;
		if (currentCombo > maximumCombo) {
			maximumCombo = currentCombo;
		}
		if (currentCombo >= showFromCombo) {
			if (comboLabel != null) comboLabel.text = currentCombo.ToString();
			if (comboDisplay != null) comboDisplay.SetActive(true);
		}
	}

	public void ResetCombo() {
		currentCombo = 0;
		if (comboDisplay != null) comboDisplay.SetActive(false);
	}
}
