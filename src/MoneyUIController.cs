/*
 * Writes GlobalInf.money as text into the moneyVal label on SetMoney.
 */
using UnityEngine;

public class MoneyUIController : MonoBehaviour
{
    public GUIText moneyVal;

    public void SetMoney()
    {
        moneyVal.text = string.Empty + GlobalInf.money;
    }
}
