using System;
using UnityEngine;

/// <summary>
/// Number pad shown on a given popup host. It starts with the current value; the first digit
/// typed replaces it. OK hands the typed number to the callback (callers clamp it), cancel just
/// closes.
/// </summary>
public class BonUI_NumpadPopup : BonUI_PopupContent
{
	private const string STRING_KEY = "Numpad Popup";
	private const int MAX_DIGITS = 9;

	/// <summary>
	/// Digit buttons 0 to 9, by index.
	/// </summary>
	public NGUI_Button[] digitButtons;
	public NGUI_Button clearButton;
	public NGUI_Button okButton;
	public NGUI_Button cancelButton;
	public UILabel valueLabel;

	private string typed = string.Empty;
	private bool isReplacing;

	public static void Show(BonUI_StandardPopup host, float initialValue, Action<float> valueDelegate)
	{
		if (host == null) return;

		Transform content = host.DisplayContent(0, STRING_KEY);
		host.DisplayVignette();
		host.DoTransition(TransitionState.IN, TransitionType.PopIn);

		BonUI_NumpadPopup numpad = content.GetComponent<BonUI_NumpadPopup>();
		numpad.standardPopup = host;
		numpad.typed = initialValue.ToString();
		numpad.isReplacing = true;
		numpad.Refresh();

		for (int i = 0; i < numpad.digitButtons.Length; i++)
		{
			int digit = i;
			numpad.digitButtons[i].buttonClickedDelegate = delegate { numpad.Type(digit); };
		}
		numpad.clearButton.buttonClickedDelegate = delegate
		{
			numpad.typed = string.Empty;
			numpad.Refresh();
		};
		numpad.cancelButton.buttonClickedDelegate = numpad.Close;
		numpad.okButton.buttonClickedDelegate = delegate
		{
			float value;
			float.TryParse(numpad.typed, out value);
			numpad.Close();
			if (valueDelegate != null)
			{
				valueDelegate(value);
			}
		};
	}

	private void Type(int digit)
	{
		if (isReplacing)
		{
			typed = string.Empty;
			isReplacing = false;
		}
		if (typed.Length < MAX_DIGITS)
		{
			typed = (typed == "0" ? string.Empty : typed) + digit;
		}
		Refresh();
	}

	private void Refresh()
	{
		valueLabel.text = typed.Length == 0 ? "0" : typed;
	}

	private void Close()
	{
		standardPopup.DoTransition(TransitionState.OUT, TransitionType.PopIn);
		standardPopup.HideContent();
		standardPopup.HideVignette();
	}
}
