/// <summary>
/// Six road styles; MAX_COUNT is six, one past TUNNEL's value of five.
/// </summary>
public enum ROADSTYLE
{
    GRASS,
    RIVER,
    COUNTRY,
    CITY,
    BEACH,
    TUNNEL,
    MAX_COUNT
}
