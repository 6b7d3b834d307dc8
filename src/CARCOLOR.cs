/// <summary>
/// 汽车颜色：红、绿、蓝、黄、MAX_COUNT
/// </summary>
public enum CARCOLOR
{
    RED,
    GREEN,
    BLUE,
    YELLOW,
    MAX_COUNT
}
