using UnityEngine;

/** This manager updates the relevant UI elements that display the player's XP. These elements only reside in the
 * navbar as of now (state of this documentation is 15 December 2014), but this will be expanded upon later
 * on.
 */
public class XPBarManager : MonoBehaviour {
	public static XPBarManager instance;
	public UISprite xpBar;
	public UILabel levelBarLabel;
	public Transform shield;
	private float percentage;

	public XPBarManager() {
	}

	/** The awake function sets the instance of XPBarManager.
	 */
	private void Awake () {
		instance = this;
	}

	/** The start function refreshes the appearance of the XP bar in the navbar.
	 */
	private void Start () {
		Refresh();
	}

	/** The refresh function is used to update the XP bar in the navbar.
	 */
	public void Refresh () {
		// GetLevel is treated as zero-based: the label shows level + 1.
		var level = BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetLevel();
		percentage = BonSinglatonTemplate<PlayerData>.instance.playerXpData.GetCurrentXpPercent(level);
		// The XP percent comes as 0-100, while fillAmount expects 0-1.
		percentage = percentage * 0.01f;
		levelBarLabel.text = (level + 1).ToString();
		xpBar.fillAmount = percentage;
		// Re-activate Obj to refresh label
		gameObject.SetActive(false);
		gameObject.SetActive(true);
	}
}
