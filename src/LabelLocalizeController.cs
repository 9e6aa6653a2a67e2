/*
 * Localizes a fixed set of labels once at Start, pairing labels and keys by index, so keys needs
 * at least as many entries as labels.
 */
using UnityEngine;

public class LabelLocalizeController : MonoBehaviour {
    public UILabel[] labels;

    public string[] keys;

    // Use this for initialization
    void Start() {
        Nut_StringLocalize instance = BonMonoSinglaton<Nut_StringLocalize>.instance;

        for (int i = 0; i < labels.Length; i++) {
            instance.LocalizingText(labels[i], keys[i]);
        }
    }
}
