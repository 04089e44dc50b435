/*
 * Keeps a single digit from 0 to 9 shown in a Text. Add and Sub wrap around (9 then Add gives 0, 0
 * then Sub gives 9), play the enter sound and ask TownSystemManager to re-read the selection
 * before redrawing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownNumber : MonoBehaviour {

	[SerializeField]
	Text number;
	
	[SerializeField]
	int count;
	
	[SerializeField]
	TownSystemManager t_system;
	
	public void Add()
	{
		count += 1;
		if(count > 9)
		{
			count = 0;
		}
		TextUpdate();
	}
	
	public void Sub()
	{
		count -= 1;
		if(count < 0)
		{
			count = 9;
		}
		TextUpdate();
	}
	
	void TextUpdate()
	{
		AudioManager.Instance.PlaySE(SEIndex.ENTER);
		t_system.NowSelectStage();
		number.text = count.ToString();
	}
	
	public void SetPotision(Vector3 pos)
	{
		transform.localPosition = pos;
	}
	
	public int GetCount()
	{
		return count;
	}
	
	/// <summary>
	/// Sets the digit with no sound, no wrap and no TownSystemManager call.
	/// </summary>
	public void SetCount(int value)
	{
		count = value;
		number.text = count.ToString();
	}
}
