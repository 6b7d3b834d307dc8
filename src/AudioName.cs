/// <summary>
/// 相应的音乐和音效名字定义
/// </summary>
public enum AudioName
{
    None,
    effect_Acceleration,// 加速  
    effect_BrakeCar,// 刹车
    effect_BtnChooseLevel,// 选择场景按钮
    effect_BtnGo,//开始游戏按钮
    effect_BtnPress,// btn点击变色
    effect_ChangeWheel,// 换车轮
    effect_ConsumeMoney,// 花钱(数字在slowly gap中减少)
    effect_CountNum,// 数字增加
    effect_EndUI,// 游戏失败
    effect_Explosion,// 爆炸
    effect_LevelUp,// 升级
    effect_NewRecourd,// 新纪录
    effect_NormalDrive1,// 正常行驶
    effect_NormalDrive2,// 正常行驶
    effect_PaintColor,// 给车Paint
    effect_PickMoney,// 捡到金钱
    effect_playerCarEnter,// 进游戏初始时，车停在原地说话声音
    effect_rideTruck,// 骑卡车的声音
    effect_Scratch, // 擦玻璃
    effect_TouchAICar,// 擦边
    effect_train, // 火车
    effect_Truck, // 卡车声
    effect_TruckCrashCar,// 撞车
    effect_UnlockCar, // 解锁车
    effect_UpgradeValue, // 提升属性值
    effect_Speaker, // 广播
    music_Beach,// 海边场景音效
    music_City,// 城市场景音效
    music_Country,// 乡村场景音效
    music_Menu,// 主界面场景音效
    music_Plane,// 飞机声
}
