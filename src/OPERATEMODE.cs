/// <summary>
/// 操作方式：分两种，自动 和手动
/// </summary>
public enum OPERATEMODE
{
    AUTO,
    MANUAL
}
