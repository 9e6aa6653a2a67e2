/// <summary>
/// Named speed steps for each boss move type, from VERY_SLOW to YOLO. Most families rise in value,
/// but the WARPTO family falls from 2.5 to 0.01, so a higher tier there holds a smaller number.
/// FIREBALL values go up in steps of one, from 2 to 8.
/// </summary>
public class SpeedTable {
    public const float MOVETO_VERY_SLOW_SPEED = 1.00f;
    public const float MOVETO_SLOW_SPEED = 1.50f;
    public const float MOVETO_MEDIUM_SPEED = 2.00f;
    public const float MOVETO_FAST_SPEED = 2.50f;
    public const float MOVETO_VERY_FAST_SPEED = 3.50f;
    public const float MOVETO_FUCKING_FAST_SPEED = 5.00f;
    public const float MOVETO_YOLO_SPEED = 6.00f;

    public const float MOVE_CIRCLE_VERY_SLOW_SPEED = 1.00f;
    public const float MOVE_CIRCLE_SLOW_SPEED = 1.50f;
    public const float MOVE_CIRCLE_MEDIUM_SPEED = 1.75f;
    public const float MOVE_CIRCLE_FAST_SPEED = 2.00f;
    public const float MOVE_CIRCLE_VERY_FAST_SPEED = 2.25f;
    public const float MOVE_CIRCLE_FUCKING_FAST_SPEED = 2.50f;
    public const float MOVE_CIRCLE_YOLO_SPEED = 5.00f;

    public const float JUMPTO_VERY_SLOW_SPEED = 1.00f;
    public const float JUMPTO_SLOW_SPEED = 1.50f;
    public const float JUMPTO_MEDIUM_SPEED = 1.75f;
    public const float JUMPTO_FAST_SPEED = 2.00f;
    public const float JUMPTO_VERY_FAST_SPEED = 2.25f;
    public const float JUMPTO_FUCKING_FAST_SPEED = 2.50f;
    public const float JUMPTO_YOLO_SPEED = 9.00f;

    public const float RUSHTO_VERY_SLOW_SPEED = 1.00f;
    public const float RUSHTO_SLOW_SPEED = 1.50f;
    public const float RUSHTO_MEDIUM_SPEED = 2.00f;
    public const float RUSHTO_FAST_SPEED = 2.50f;
    public const float RUSHTO_VERY_FAST_SPEED = 3.00f;
    public const float RUSHTO_FUCKING_FAST_SPEED = 3.50f;
    public const float RUSHTO_YOLO_SPEED = 5.00f;

    public const float FIREBALL_VERY_SLOW_SPEED = 2.000f;
    public const float FIREBALL_SLOW_SPEED = 3.000f;
    public const float FIREBALL_MEDIUM_SPEED = 4.000f;
    public const float FIREBALL_FAST_SPEED = 5.000f;
    public const float FIREBALL_VERY_FAST_SPEED = 6.000f;
    public const float FIREBALL_FUCKING_FAST_SPEED = 7.000f;
    public const float FIREBALL_YOLO_SPEED = 8.000f;



    public const float MINIONS_VERY_SLOW_SPEED = 0.5f;
    public const float MINIONS_SLOW_SPEED = 0.75f;
    public const float MINIONS_MEDIUM_SPEED = 1.0f;
    
    public const float MINIONS_FAST_SPEED = 2.00f;
    public const float MINIONS_VERY_FAST_SPEED = 2.25f;
    public const float MINIONS_FUCKING_FAST_SPEED = 2.50f;
    public const float MINIONS_YOLO_SPEED = 4.00f;

    public const float WARPTO_VERY_SLOW_SPEED = 2.50f;
    public const float WARPTO_SLOW_SPEED = 2.25f;
    public const float WARPTO_MEDIUM_SPEED = 2.00f;
    public const float WARPTO_FAST_SPEED = 1.75f;
    public const float WARPTO_VERY_FAST_SPEED = 1.50f;
    public const float WARPTO_FUCKING_FAST_SPEED = 1.00f;
    public const float WARPTO_YOLO_SPEED = 0.01f;
}
