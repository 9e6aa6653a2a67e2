/*
 * Drives a loading overlay that lives across scene loads and shows a random localized hint. Show
 * enables its camera, fades both panels in, picks and localizes the hint, and sizes the frame to
 * the text. After the fade it starts the position and rotation tweens. Hide disables the camera,
 * fades out and stops the tweens.
 */
using UnityEngine;
using System.Collections;

public class HintOnLoadLevel : MonoBehaviour {
    public const string HINT_CONTENT_NAME = "HintLabel Content";
    public const float PARAM_FADING_TIME = 1f;
    /// <summary>
    /// Extra width added around the hint text to get the frame width.
    /// </summary>
    const int HINT_HEADER_OFFSET = 345;

    public const int HINT_CONTENT_DEPTH = 95;

    public const float PARAM_LOADING_OFFSET_MIN = -232.5f;
    public const float PARAM_LOADING_OFFSET_MAX = -5f;
    public const float PARAM_LOADING_OFFSET_Y_POSITION = -220f;

    public GameObject root;
    public GameObject panel;
    public GameObject panel2;
    public Camera camera;

    public NGUI_Node upperHintBorder;
    public NGUI_Node lowerHintBorder;
    public NGUI_Node hintDescription;
    public UIWidget hintContainer;

    public UILabel[] labelsLoading;
    public UILabel[] labels;

    public Transform masterTransform;
    public TweenPosition masterPositionTween;
    public TweenRotation masterRotationTween;

    public string[] keys;

    public string[] keyLocalize;

    public static HintOnLoadLevel instance;

    void Awake() {
        instance = this;
        keys = keyLocalize;
        camera.enabled = false;
        // The whole overlay root survives scene changes, so a single instance covers every level
        // load.
        DontDestroyOnLoad(root);
    }

    public void Hide() {
        camera.enabled = false;
        TweenAlpha.Begin(panel, PARAM_FADING_TIME, 0f);
        TweenAlpha.Begin(panel2, PARAM_FADING_TIME, 0f);

        masterPositionTween.enabled = false;
        masterRotationTween.enabled = false;
    }

    public void Show() {
        camera.enabled = true;
        TweenAlpha.Begin(panel, PARAM_FADING_TIME, 1f);
        TweenAlpha.Begin(panel2, PARAM_FADING_TIME, 1f);

        RandomKeyHint();
        SetLocalizeKey();
        MoveHintBorderByTextSize();

        for (int i = 0; i < labelsLoading.Length; i++) {
            labelsLoading[i].text = Language.Get("LoadingScene_Loading");
        }

        // Resets the animated root before its tweens are re-enabled, so each showing starts from
        // the same pose.
        masterTransform.localPosition = new Vector3(0f, -360f, 0f);
        masterTransform.eulerAngles = Vector3.zero;

        // The tweens start only once the fade-in time has passed.
        TimerAlarm.LazyTimer(PARAM_FADING_TIME, delegate () {
            masterPositionTween.enabled = true;
            masterRotationTween.enabled = true;
        }, false);
    }

    void MoveHintBorderByTextSize() {
        // A hint label 400 wide gives a 745-wide container.
        hintContainer.width = hintDescription.Label.width + HINT_HEADER_OFFSET;
    }

    void RandomKeyHint() {
        // Random.Range with ints excludes the upper bound, so with four keys this picks index 0, 1
        // or 2.
        int rand = Random.Range(0, keyLocalize.Length - 1);
        // Slot 0 is the key applied to labels[0] in SetLocalizeKey.
        keyLocalize[0] = keys[rand];
    }

    void SetLocalizeKey() {
        Nut_StringLocalize instance = BonMonoSinglaton<Nut_StringLocalize>.instance;

        for (int i = 0; i < labels.Length; i++) {
            // labels and keyLocalize are matched by index, so keyLocalize needs at least as many
            // entries as labels.
            instance.LocalizingText(labels[i], keyLocalize[i]);
        }
    }

    /// <summary>
    /// Cycles "", ".", "..", "..." after the loading text every 0.33 seconds and never ends, so
    /// whoever starts it must stop it.
    /// </summary>
    IEnumerator LoadingTextAnim() {
        int counter = 0;
        while (true) {
            string dots = string.Empty;
            if (counter == 0) dots = string.Empty;
            if (counter == 1) dots = ".";
            if (counter == 2) dots = "..";
            if (counter == 3) dots = "...";

            counter++;
            if (counter > 3) counter = 0;

            for (int i = 0; i < labelsLoading.Length; i++) {
                labelsLoading[i].text = Language.Get("LoadingScene_Loading") + " " + dots;
            }

            yield return new WaitForSeconds(0.33f);
        }
    }
}
