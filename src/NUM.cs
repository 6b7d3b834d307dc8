/// <summary>
/// SPEED, DISTANCE and SCORE; MAX_COUNT equals three, the number before it.
/// </summary>
public enum NUM
{
    SPEED,
    DISTANCE,
    SCORE,
    MAX_COUNT
}
