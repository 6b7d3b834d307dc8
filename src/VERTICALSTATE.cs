/// <summary>
/// 前后状态（PlayerCar,AICar用）
/// </summary>
public enum VERTICALSTATE
{
    ACCELERATE,
    BARKING,
    NORMAL
}
