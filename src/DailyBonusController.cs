/*
 * The daily-bonus dialog, instantiated hidden by MainMenuControl. One button per day; D is today's,
 * the number of days in a row the bonus was already taken (Platform.getDailyBonusCount), staying on
 * the last day once past it. Earlier days are disabled as taken. Taking today's bonus adds data[D]
 * to the money, saves it, closes the dialog and gives focus back on TV.
 */
using UnityEngine;

public class DailyBonusController : MonoBehaviour {

	public MainMenuControl mCtl;
	public GameObject blackPic;
	public MyButton[] goldenDays;
	public int[] data;
	public int D;

	public void InitialiseDailyBonus(int count)
	{
		gameObject.SetActiveRecursively(true);
		blackPic.SetActiveRecursively(true);
		D = count;
		if(D > goldenDays.Length - 1)
		{
			D = goldenDays.Length - 1;
		}
		for(int i = 0; i < goldenDays.Length; i++)
		{
			if(i < D)
			{
				goldenDays[i].state = ButtonState.Disable;
			}
			else
			{
				goldenDays[i].state = ButtonState.Normal;
			}
		}
	}

	void Update () {
		if(goldenDays[D].isClick)
		{
			goldenDays[D].isClick = false;
			GlobalInf.money += data[D];
			PlayerPrefs.SetInt("money",GlobalInf.money);
			PlayerPrefs.Save();
			blackPic.SetActiveRecursively(false);
			mCtl.dailyBonusFlag = false;
			if(GlobalInf.isTVMode)
			{
				mCtl.joyStick.preBtn = mCtl.joyStick.curBtn;
				mCtl.joyStick.SetJoyStickBtn(mCtl.joyStick.preBtnStack.Pop());
				mCtl.joyStick.preBtn = mCtl.joyStick.curBtn;
			}
			Destroy(gameObject);
			Resources.UnloadUnusedAssets();
		}
	}
}
