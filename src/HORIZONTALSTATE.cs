/// <summary>
/// 左右状态（PlayerCar,AICar用）
/// </summary>
public enum HORIZONTALSTATE
{
    FORWARD,
    LEFT,
    RIGHT
}
