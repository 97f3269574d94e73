using UnityEngine;

/// <summary>
/// The score panel of the game over screen: the tab of this device's scores, then the social
/// panel with the final total.
/// </summary>
public class SocialScoreGUI : MonoBehaviour
{
	public int score;
	public GameObject localTab;
	public UILabel localScoreDisp;
	public UILabel localBestDisp;
	public GameObject socialPanel;
	public UILabel socialScoreDisp;
	
	public void OpenTabLocalDevice()
	{
		localTab.SetActive(true);
		localScoreDisp.text = "" + score;
		localBestDisp.text = "" + PlayerPrefs.GetInt("highScore");
	}
	
	public void ShowSocial(int finalScore)
	{
		score = finalScore;
		socialPanel.SetActive(true);
		socialScoreDisp.text = "" + score;
	}
}
