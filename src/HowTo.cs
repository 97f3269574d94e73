/*
 * Steps through tutorial texts while time is paused, then resumes time and hides itself.
 */
using UnityEngine;

public class HowTo : MonoBehaviour {
	
	public string[] texts;
	public int currentTextIndex;
	
	public UILabel label;
	
	void ShowHowTo()
	{
		Time.timeScale = 0;
		label.text = texts[0];
	}
	
	void NextHowTo(GameObject butt)
	{
		// ShowHowTo does not reset the index, so a second showing continues from the old position.
		currentTextIndex++;
		if(currentTextIndex < texts.Length)
		{
			label.text = texts[currentTextIndex];
		}
		else
		{
			StopHowTo();
		}
	}
	
	void StopHowTo()
	{
		Time.timeScale = 1;
		gameObject.SetActive(false);
	}
}
