public enum GAMEMODE
{
    ONE_WAY,//单行
    TWO_WAY,//双行
    MAX_NUM
}
