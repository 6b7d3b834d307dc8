public enum REPAIRESTATE
{
    START,//倒计时准备
    COUNT,//倒计时
    EXIT,//结束退出
    NONE
}
