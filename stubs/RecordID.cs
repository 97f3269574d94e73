// Stand-in for the scores SDK's record id: it holds the id's string value.
namespace ITGS.Gaming.Scores
{
	public class RecordID
	{
		public string Value;
		public RecordID(string value) { Value = value; }
	}
}
