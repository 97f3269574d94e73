/*
 * Two values: DoNothing (0) and EnableThenPlay (1).
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay
	}
}
