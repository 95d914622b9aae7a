/*
 * Writes the selected level's number into this object's Text on each level-select event.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        GameState.LevelSelectEventHandler += (e) => { GetComponent<Text>().text = e.LevelNumber.ToString(); };
	}
}
