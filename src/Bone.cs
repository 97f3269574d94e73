using UnityEngine;

/// <summary>
/// One bone of a formation. Eating it counts it for the formation, adds to the gathered score and
/// runs the bonus check; Prizes.Shuffle shows it again.
/// </summary>
public class Bone : MonoBehaviour
{
	public bool countThisBone;
	public Scores scores;
	public Prizes prizes;
	
	void GotThisBone()
	{
		countThisBone = true;
		scores.AddBoneScore();
		prizes.CheckBonus();
		gameObject.SetActive(false);
	}
}
