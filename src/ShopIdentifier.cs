/*
 * Holds a skin's name and number, which are set together through SetNameNum.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopIdentifier : MonoBehaviour
{
    public string skinName;
    public int skinNum;

    public void SetNameNum(string newName, int newNum)
    {
        skinName = newName;
        skinNum = newNum;
    }
}
