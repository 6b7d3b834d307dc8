/// <summary>
/// Kinds of purchase, each pinned to an explicit integer from zero to four.
/// </summary>
public enum BUYTYPE{
    COLOR=0,
    WHEEL=1,
    UPGRADE=2,
    CAR=3,
    LEVEL=4,
}
