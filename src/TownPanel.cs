/*
 * Shows or hides this object's CanvasGroup through alpha and raycast blocking; Start must run
 * before Show or Hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownPanel : MonoBehaviour {
	
	CanvasGroup panel;
	[SerializeField]
	CanvasGroup partyButton;
	
	void Start () {
		panel = GetComponent<CanvasGroup>();
	}

	public void Show()
	{
		panel.alpha = 1.0f;
		panel.blocksRaycasts = true;
	}

	public void Hide()
	{
		panel.alpha = 0.0f;
		panel.blocksRaycasts = false;
	}
}
