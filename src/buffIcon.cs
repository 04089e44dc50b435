/*
 * Thin wrapper that sets a slider's max and current value and toggles its own GameObject's active
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class buffIcon : MonoBehaviour {
	[SerializeField]
	private Slider slider;
	
	public void SetMaxValue(float Max)
	{
		slider.maxValue = Max;
	}
	
	public void SetValue(float value)
	{
		slider.value = value;
	}
	
	public void Hide(){
		gameObject.SetActive(false);
	}
	
	public void Show(){
		gameObject.SetActive(true);
	}
}
