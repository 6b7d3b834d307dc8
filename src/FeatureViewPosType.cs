/// <summary>
/// 游戏场景界面的位置类型：Middle，Left，Right，MiddleLong，MiddleLongSmallPhone
/// </summary>
public enum FeatureViewPosType
{
    /// <summary>
    /// MIDDLE is zero, so an unassigned value of this enum means MIDDLE.
    /// </summary>
    MIDDLE,
    LEFT,
    RIGHT,
    MIDDLE_LONG,
    MIDDLE_LONG_SMALL_PHONE
}
