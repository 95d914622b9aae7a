/*
 * Shows the player's money with a prefix, updating it 0.7 seconds after each change reported
 * through PlayerData and firing an Increase or Decrease animator trigger.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Money : MonoBehaviour 
{
    public string Format = "#,##0";
    public string Prefix = "Ah";
    /// <summary>
    /// Starts at -1, so a first report of 0 differs: change = 0 - (-1) = 1, which counts as an
    /// increase.
    /// </summary>
    int _value = -1;
    // Use this for initialization
    void Start () 
    {
        PlayerData.AddMoneyHandler(MoneyHandler);        
    }

    IEnumerator DelayShowNewValue(bool increase, int value, float delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Text>().text = Prefix + value.ToString(Format);
        if(increase)
        {
            GetComponent<Animator>().SetTrigger("Increase");
        }
        else
        {
            GetComponent<Animator>().SetTrigger("Decrease");
        }        
    }

    void MoneyHandler(int money)
    {
        if(_value == money)
        {
            return;
        }
        int change = money - _value;

        _value += change;

        // While inactive, _value still updates, but the label is left unchanged.
        if(gameObject.activeSelf == false)
        {
            return;
        }
        
        StartCoroutine(DelayShowNewValue(change > 0, _value, 0.7f));
    }
}
