/*
 * Keeps a shared five-slot list of companion units chosen for sacrifice, and adds up their XP
 * yield and fusion cost through FusionManager. The list is static, so it outlives any one popup
 * instance and is cleared only by ResetSacrificeUnits.
 */
using UnityEngine;

public class FusionSacrificePopup : BonUI_PopupContent {
    public static FusionSacrificePopup controller;
    public NGUI_Button okButton;

    /// <summary>
    /// Empty slots stay null; each total below skips them, so a partly filled list sums only the
    /// units that are present.
    /// </summary>
    public static CombatDataCenter.CompanionUnit[] sacrificeUnits = new CombatDataCenter.CompanionUnit[5];

    // static functions
    public static float GetSumXpOut() {
        float sum = 0f;

        for (int i = 0; i < sacrificeUnits.Length; i++) {
            if (sacrificeUnits[i] == null) continue;
            sum += FusionManager.GetXpOut(sacrificeUnits[i]);
        }

        return sum;
    }

    public static int GetSumCost() {
        int sum = 0;
        for (int i = 0; i < sacrificeUnits.Length; i++) {
            if (sacrificeUnits[i] == null) continue;
            sum += FusionManager.GetFusionCost(sacrificeUnits[i]);
        }
        return sum;
    }

    public static void ResetSacrificeUnits() {
        // Replaces the array instead of clearing it in place, so all five slots become null again.
        sacrificeUnits = new CombatDataCenter.CompanionUnit[5];
    }

    void Awake() {
        // Exposes the live instance to static callers; it is set once Unity wakes the component.
        controller = this;
    }

    public static void Show() {
        BonUI_PopupContent.Show(20, 2, "Fusion Sacrifice Popup", true, TransitionType.None, null);
    }
}
