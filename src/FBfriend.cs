/*
 * Holds a friend's id, name and score, taking the id string from the RecordID's Value.
 */
using Facebook;
using ITGS.Gaming.Scores;

public class FBfriend{
	
	public string id;
	public string name;
	public uint score;
	
	public FBfriend(RecordID pID, string pName, uint pScore)
	{
		id = pID.Value;
		name = pName;
		score = pScore;
	}
}
