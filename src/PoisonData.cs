/*
 * Holds poison settings, with separate hit-point reduction time and damage percentage for ordinary
 * enemies and for bosses. The constructor copies its four arguments into the fields in the same
 * order.
 */
using UnityEngine;

public struct PoisonData {
    public float hpReductionTime;
    public float damagePercentage;
    public float bossHpReductionTime;
    public float bossDamagePercentage;

    public PoisonData(float _hpReductionTime, float _damagePercentage, float _bossHpReductionTime, float _bossDamagePercentage) {
        this.hpReductionTime = _hpReductionTime;
        this.damagePercentage = _damagePercentage;
        this.bossHpReductionTime = _bossHpReductionTime;
        this.bossDamagePercentage = _bossDamagePercentage;
    }          
}
