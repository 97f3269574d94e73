/*
 * Keeps the run's score and a count of bones gathered since the last tally. AddTotalScore slides
 * the bonus display into place, adds any bonuses, and counts the score label up. It then hides the
 * display and clears the gathered count.
 */
using System.Collections.Generic;
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;

public class Scores : MonoBehaviour {
	public int score;
	public UILabel scoreDisplay;
	public int gatherredScore;
	public UILabel gatherScoreDisplay;
	public GameObject speedBonusDisplay;
	public GameObject packBonusDisplay;
	public GameObject kickBonusDisplay;
	public Transform bonusTransform;
	public Transform finalScorePos;
	
	public void AddBoneScore()
	{
		gatherredScore ++;
		gatherScoreDisplay.text = string.Empty + gatherredScore;
	}
	
	public IEnumerator AddTotalScore(int packGot, bool speedBonus, bool kickBonus)
	{
		// With nothing gathered, no bonuses are added and the display stays where it is.
		if (gatherredScore == 0)
		{
			yield break;
		}
		while (Vector3.Distance(bonusTransform.position, finalScorePos.position) > 0.1f)
		{
			bonusTransform.position = Vector3.Lerp(bonusTransform.position, finalScorePos.position, Time.deltaTime * 10);
			yield return new WaitForFixedUpdate();
		}
		// Each bonus adds 2. For example, 5 bones with packGot 8 and a speed bonus add 9.
		if (packGot == 8)
		{
			gatherredScore += 2;
			packBonusDisplay.animation.Play();
		}
		if (speedBonus)
		{
			gatherredScore += 2;
			speedBonusDisplay.animation.Play();
		}
		if (kickBonus)
		{
			gatherredScore += 2;
			kickBonusDisplay.animation.Play();
		}
		int finalScore = score + gatherredScore;
		while (score < finalScore)
		{
			score ++;
			scoreDisplay.text = score + string.Empty;
			yield return new WaitForSeconds(0.01f);
		}
		// Moves the display far away instead of deactivating it.
		bonusTransform.position = new Vector3(-9999, -9999, -9999);
		gatherredScore = 0;
	}
}
