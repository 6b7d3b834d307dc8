public enum GAMETYPE
{
    ENDLESS,//无尽模式
    LEVEL,//关卡模式
    TIME,//极限模式
    MAX_NUM
}
