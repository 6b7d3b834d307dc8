/// <summary>
/// 汽车的大小：有三个类型。
/// </summary>
public enum CARSIZE
{
    SMALL,MIDDLE,BIG,MAX_NUM
}
