using UnityEngine;

public class GUIman : MonoBehaviour {
	
	private bool playMenuOn;
	
	public GameObject playMenu;
	
	public UILabel highScoreDisp;

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			PlayMenu();
		}
		
		if(Input.GetKeyUp(KeyCode.Menu))
		{
			PlayMenu();
		}
	}
	
	void PlayMenu()
	{
		// Escape and Menu both toggle, so each press flips between open and closed.
		playMenuOn = !playMenuOn;
		
		playMenu.SetActive(playMenuOn);
		
		if(playMenuOn){
			highScoreDisp.text = "" + PlayerPrefs.GetInt("highScore");
			// A timeScale of 0 stops physics and WaitForSeconds timers, and Control ignores input
			// meanwhile.
			Time.timeScale = 0;
		}
		else{
			// The tutorial, while it is shown, keeps the game paused.
			Time.timeScale = FindObjectsOfType(typeof(HowTo)).Length > 0 ? 0 : 1;
		}
	}
	
	void Website()
	{
		Application.OpenURL("http://studio.example/contact.php");
	}
	
	void Quit()
	{
		Application.Quit();
	}
}
