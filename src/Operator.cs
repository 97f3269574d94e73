/*
 * Follows the character with the camera, places prizes and obstacles ahead of it, and runs the
 * end-of-run score tally. Prizes and obstacles are reused: each is reshuffled only after it falls
 * 60 units behind and the camera passes a random threshold. GameOver freezes the camera, then
 * counts the final score up in two stages. SkipScoreCounting jumps straight to the total, and
 * Replay reloads level 1. ShowHowTo is reached by message rather than a direct call.
 */
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using System;
using UnityEngine;

public class Operator : MonoBehaviour {
	public AudioSource counterAu;
	public Transform gatherBonePos;
	public Prizes prizes;
	public Obstacle obstacle;
	public bool gameOver = false;
	public GameObject character;
	public Transform propsParent;
	public GameObject[] props;
	public GameObject howToUI;
	public Scores scores;
	public GameObject GameOverGui;
	public int GOScore = 0;
	public GameObject replayButt;
	public Transform hudDisp;
	public UILabel metterDisp;
	public UILabel orgScoreDisp;
	public UILabel GOScoreDisp;
	int scoreAddA = 0;
	int scoreAddB = 0;

	public SocialScoreGUI socialScore;
	public GameObject endCountingTrigger;
	
    public bool canSpawnObstacle = true;
	/// <summary>
	/// Camera x positions to pass before the next obstacle or prize; each spawn moves its own
	/// threshold 50 to 199 units ahead.
	/// </summary>
	float nextObstacleSpawn = 100;
	float nextPrizeSpawn = 200;

	void ShowHowTo()
	{
		howToUI.SetActive(true);
		howToUI.SendMessage("ShowHowTo");
	}
	
	void Awake () 
	{
		gameOver = false;
		// Viewport (1,1) is the top-right corner of this camera's view.
		gatherBonePos.position = camera.ViewportToWorldPoint( new Vector3( 1 ,1, 0));
	}
	
	void Update () 
	{
		//CHEAT
		if (Input.GetKeyUp(KeyCode.E))
		{
			StartCoroutine(GameOver());
		}
		if (Input.GetKeyUp(KeyCode.R))
		{
			SkipScoreCounting();
		}
		//END CHEAT
		if (!gameOver)
		{
			// Stays 20 units ahead of the character on x and eases y toward two units above it.
			transform.localPosition = new Vector3(
				character.transform.position.x + 20,
				AlterTo.Smooth(transform.localPosition.y, character.transform.position.y + 2 ),
				transform.position.z);
			if (transform.position.x > nextPrizeSpawn)
			{
				// Requiring the prize to be 60 units behind means the visible copy is never moved.
				if (prizes.transform.position.x < transform.position.x - 60)
				{
					SpawnPrize();				
				}
			}
            if (canSpawnObstacle)
            {
                if (obstacle.transform.position.x < transform.position.x - 60)
                {
                    if (transform.position.x > nextObstacleSpawn)
                    {
                        SpawnObstacle();
                    }
                }
            }
		}
		else
		{
			// The camera no longer moves here. Once the character is 40 units past it, the
			// character is told the game is over; DontRequireReceiver avoids an error if nothing
			// handles it.
			if (character.transform.position.x > transform.position.x + 40)
			{
				character.gameObject.SendMessage("GameOver", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void SpawnObstacle()
	{
		// Integer Random.Range excludes its maximum. For example, a camera at x=300 gives a
		// threshold from 350 to 499.
		nextObstacleSpawn = transform.position.x + UnityEngine.Random.Range(50, 200);
		obstacle.Shuffle();
	}
	
	void SpawnPrize()
	{
		nextPrizeSpawn = transform.position.x + UnityEngine.Random.Range(50, 200);
		prizes.Shuffle();
	}

	IEnumerator GameOver()
	{
		AdMobAndroid.hideBanner(false);
		gameOver = true;
		yield return new WaitForSeconds(1.5f);
		GameOverGui.SetActive(true);
		(replayButt.GetComponent("TweenScale") as TweenScale).enabled = false;
		socialScore.score = GOScore;
		socialScore.OpenTabLocalDevice();
		hudDisp.localScale = new Vector3(0.7f, 0.7f, 1);
		scoreAddA = scores.score;
		// The stored high score is collected score plus distance run.
		scoreAddB = scoreAddA + (character.GetComponent("Char") as Char).distanceRan;
		if (scoreAddB > PlayerPrefs.GetInt("highScore"))
		{
			PlayerPrefs.SetInt("highScore", scoreAddB);
		}
		yield return new WaitForSeconds(1);
		// With score 30 and distance 120, this loop counts to 30 while the score label counts
		// down. The next loop counts to 150 while the meter runs from 120 down to 0.
		while (GOScore < scoreAddA)
		{
			GOScore ++;
			GOScoreDisp.text = string.Empty + GOScore;
			orgScoreDisp.text = string.Empty + (scoreAddA - GOScore);
			yield return new WaitForSeconds(0.01f);
			// A tick sound is started, at a random pitch, only when the last one has finished.
			if (!counterAu.isPlaying)
			{
				counterAu.pitch = UnityEngine.Random.Range(0.6f, 1.4f);
				counterAu.Play();
			}
		}
		yield return new WaitForSeconds(1);
		while (GOScore < scoreAddB)
		{
			GOScore ++;
			GOScoreDisp.text = string.Empty + GOScore;
			metterDisp.text = (scoreAddB - GOScore) + "m";
			yield return new WaitForSeconds(0.01f);
			if (!counterAu.isPlaying)
			{
				counterAu.pitch = UnityEngine.Random.Range(0.6f, 1.4f);
				counterAu.Play();
			}
		}
		yield return new WaitForSeconds(1);
		(replayButt.GetComponent("TweenScale") as TweenScale).enabled = true;
		Destroy(endCountingTrigger);
		socialScore.ShowSocial(GOScore);
	}
	
	public void SkipScoreCounting()
	{
		Destroy(endCountingTrigger);
		// Uses the total that GameOver stored in scoreAddB. Because GOScore now reaches it,
		// GameOver's counting loops stop at their next check.
		GOScore = scoreAddB;
		GOScoreDisp.text = string.Empty + GOScore;
		metterDisp.text = "0 m";
		orgScoreDisp.text = "0";
		metterDisp.animation.Stop();
		orgScoreDisp.animation.Stop();
		(replayButt.GetComponent("TweenScale") as TweenScale).enabled = true;
	}
	
	void Replay(GameObject butt)
	{
		// Resets the time scale so the reloaded level runs at normal speed.
		Time.timeScale = 1;
		Application.LoadLevel(1);
	}

}
