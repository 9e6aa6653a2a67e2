/*
 * Holds slow settings for ordinary enemies and for bosses. The constructor takes percentage before
 * duration, while the fields are declared duration first, so callers must follow the parameter
 * order.
 */
using UnityEngine;

public struct SlowData {
    public float slowDuration;
    public float slowPercentage;
    public float bossSlowPercentage;
    public float bossSlowDuration;

    public SlowData(float _slowPercentage, float _slowDuration, float _bossSlowPercentage, float _bossSlowDuration) {
        this.slowDuration = _slowDuration;
        this.slowPercentage = _slowPercentage;
        this.bossSlowDuration = _bossSlowDuration;
        this.bossSlowPercentage = _bossSlowPercentage;
    }
}
