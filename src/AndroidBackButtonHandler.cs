/*
 * Lets the Android back key, read as Escape, click the last registered button if it is active and
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidBackButtonHandler : MonoBehaviour {

	static public Button ActionButton = null;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackButtonPressed();
		}
	}

	void OnBackButtonPressed()
	{
		if (ActionButton != null && ActionButton.isActiveAndEnabled) {
			ActionButton.onClick.Invoke ();
		}
	}

	public void RegisterActionButton(Button btn){
		ActionButton = btn;
	}
}
