/*
 * Shows score popups and coin effects over the race. Each frame, Update checks flags raised on two
 * OvertakeCount objects and on eatMoneyFlag. For each raised flag it clears the flag, places a
 * popup at the viewport point of the matching world position, plays the popup's animation, and
 * fades or hides it later. Both overtake sides share one combo value and one countdown, so
 * overtakes on either side build the same combo. CrashMoney can be called at any time and cycles
 * through four pooled popups.
 */
using UnityEngine;

public class GameUIAnimi : MonoBehaviour {
    public GameObject overTakeRight;
    public GUIText overTakeWord;
    public OvertakeCount otcount;
    public GameObject playerCam;
    public bool wordDisappearFlag;
    public float wordDisPercent = 0;

    public GameObject overTakeLeft;
    public GUIText overTakeWordL;
    public OvertakeCount otcountL;
    public bool wordDisappearFlagL;
    public float wordDisPercentL = 0;

    public float timeCount= 0;
	public int overTakeVal;
    public bool timeFlag;
    public int COMBOTIME;

    public GameObject eatMoneyUI;
    public bool eatMoneyFlag;
    public Vector3 moneyPos;
    public GameObject[] crashMoneys;
    public int crashMoneyNum = 0;
    public Vector3 crashPos;
	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Publishes this instance through GlobalInf.guiAnimi in Awake, so it is already set before any
    /// Start method runs.
    /// </summary>
    void Awake() { GlobalInf.guiAnimi = this; }
	// Update is called once per frame
	void Update () {
        if (otcount.overTakeFlag)
        {
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            otcount.overTakeFlag = false;
            // The popup is placed in viewport coordinates (0 to 1), which is the space that legacy
            // GUIText and GUITexture objects are drawn in.
            overTakeRight.transform.position = playerCam.camera.WorldToViewportPoint(otcount.transform.position);
            overTakeRight.SetActiveRecursively(true);
            overTakeRight.animation.Play("overTakeWordAnimi");
            wordDisappearFlag = true;

            // Each overtake within the combo window is worth 100 more than the previous one: 100,
            // then 200, then 300. Three quick overtakes therefore add 600 to
            // LevelController.score.
            overTakeVal += 100;
            overTakeWord.text = "" + overTakeVal;
            LevelController.score += overTakeVal;
            timeFlag = true;
            // Restarting the countdown keeps the combo alive, and left and right overtakes restart
            // the same counter.
            timeCount = COMBOTIME;

            
        }
        if (wordDisappearFlag)
        {
            // Alpha falls from 1 to 0 in half a second at rate 2. The left popup uses rate 3 and
            // fades in a third of a second.
            wordDisPercent += 2f * Time.deltaTime;
            overTakeRight.renderer.material.color = new Color(1, 1, 1, 1 - wordDisPercent);
            if (wordDisPercent >= 1)
            {
                wordDisappearFlag = false;
                overTakeRight.SetActiveRecursively(false);
                wordDisPercent = 0;
            }
        }
        
        if (otcountL.overTakeFlag)
        {
            AudioController.playSound(AudioName.effect_BtnChooseLevel);
            otcountL.overTakeFlag = false;
            overTakeLeft.transform.position = playerCam.camera.WorldToViewportPoint(otcountL.transform.position);
            overTakeLeft.SetActiveRecursively(true);
            overTakeLeft.animation.Play("overTakeWordAnimi");
            wordDisappearFlagL = true;

            overTakeVal += 100;
            overTakeWordL.text = "" + overTakeVal;
            LevelController.score += overTakeVal;
            timeFlag = true;
            timeCount = COMBOTIME;
        }
        if (wordDisappearFlagL)
        {
            wordDisPercentL += 3f * Time.deltaTime;
            overTakeLeft.renderer.material.color = new Color(1, 1, 1, 1 - wordDisPercentL);
            if (wordDisPercentL >= 1)
            {
                wordDisappearFlagL = false;
                overTakeLeft.SetActiveRecursively(false);
                wordDisPercentL = 0;
            }
        }
        if (timeFlag)
        {
            timeCount -= Time.deltaTime;
            // When COMBOTIME seconds pass with no overtake, the value resets, so the next overtake
            // scores 100 again.
            if (timeCount <= 0)
            {
                overTakeVal = 0;
                timeFlag = false;
            }
        }
        if (eatMoneyFlag)
        {
            eatMoneyFlag = false;
            eatMoneyUI.transform.position = playerCam.camera.WorldToViewportPoint(moneyPos);
            eatMoneyUI.SetActiveRecursively(true);
            eatMoneyUI.animation.Play("eatMoneyUI");
            // DelayDisapear hides the popup after 0.5 seconds of scaled time.
            Invoke("DelayDisapear", 0.5f);
        }
        // Hides every crash popup whose animation has finished. The loop indexes four entries, so
        // crashMoneys must hold at least four.
        for(int i=0;i<4;i++)
        {
            if (!crashMoneys[i].animation.isPlaying)
                crashMoneys[i].SetActiveRecursively(false);
        }
	}
    public void CrashMoney()
    {
        crashMoneys[crashMoneyNum].SetActiveRecursively(true);
        crashMoneys[crashMoneyNum].transform.position = playerCam.camera.WorldToViewportPoint(crashPos);
        crashMoneys[crashMoneyNum].animation.Play("eatMoneyUI");
        // The slot index wraps 0, 1, 2, 3, 0, so a fifth call reuses the oldest popup and restarts
        // its animation.
        crashMoneyNum = (crashMoneyNum + 1) % 4;

    }
    void DelayDisapear()
    {
        eatMoneyUI.SetActiveRecursively(false);
    }
}
