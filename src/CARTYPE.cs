/// <summary>
/// 汽车类型
/// </summary>
public enum CARTYPE
{
    TAXI,PICA,SPORTSCAR,PINGWEICHE,
    MINIBUS,SUV,BUS,GOODSTRUCK,
    TRUCK,SECURICAR,
    MAX_NUM
}
