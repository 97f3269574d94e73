/*
 * Turns input into Jump and Duck messages sent to charr: releasing the up or down arrow on any
 * platform, and on Android a vertical swipe of the first touch, upward for jump and otherwise
 * duck. No message is sent while Time.timeScale is 0.
 */
using UnityEngine;

public class Control : MonoBehaviour {

	public GameObject charr;
	
	public float fStartY;
	
	void Update () {
		//Control for jump
		//Keyboard
		if ((Input.GetKeyUp (KeyCode.UpArrow)) )
		{
			Jump();
		}
		
		//Control for duck
		//Keyboard
		if ((Input.GetKeyUp (KeyCode.DownArrow)))
		{
			Duck();
		}
		
		//Mobile
		if(Application.platform == RuntimePlatform.Android)
		{
			Touch[] mTouch = Input.touches;
			if(Input.touchCount > 0)
			{
				//Check start position first -> for jump or duck
				if(mTouch[0].phase == TouchPhase.Began)
				{
					// Start height of the swipe, compared with the height where the touch ends or
					// is cancelled.
					fStartY = mTouch[0].position.y;
				}
				
				if(mTouch[0].phase == TouchPhase.Ended || mTouch[0].phase == TouchPhase.Canceled)
				{
					// An end at the same height counts as a duck.
					if(mTouch[0].position.y > fStartY)
					{
						Jump();
					}
					else
					{
						Duck();
					}
					
					
				}
			}
		}
	}
	
	void Jump(){
		if(Time.timeScale != 0)
			charr.SendMessage("Jump",SendMessageOptions.DontRequireReceiver);
	}
	
	void Duck(){
		if(Time.timeScale != 0)
			charr.SendMessage("Duck",SendMessageOptions.DontRequireReceiver);
	}

}
