/*
 * Nine named AI states, Still at 0 through Idle at 8.
 */
namespace Wish
{
	public enum AIState
	{
		Still,
		Wander,
		Chase,
		Death,
		Pathing,
		Follow,
		Pet,
		Attack,
		Idle,
	}
}
