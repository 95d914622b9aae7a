/*
 * Records itself as Instance on Awake; WithSocial shows or hides the social buttons object.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour {
	public GameObject SocialButtons;

	private static MainMenu _instance = null;
	public static MainMenu Instance {
		get { return _instance; }
	}

	void Awake() {
		_instance = this;
	}

	public bool WithSocial {
		set { SocialButtons.SetActive (value); }
	}
}
