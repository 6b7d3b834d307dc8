/// <summary>
/// 游戏的场景
/// </summary>
public enum SENCE_STYLE
{
    HIGHWAY,
    COUNTRY,
    CITY,
    BEACH,
    RANDOM,

    MAX_COUNT
}
