/*
 * The actions animation events start through PedestrianAnimator.PerformAction(int) and
 * EnableObject(int). The events pass the action as an int, so the values are fixed: 0 throws the
 * grenade of the throw animation and 1 plants the timer bomb.
 */
namespace ZENVOVIK
{
	public enum ActionType
	{
		ThrowGrenade = 0,
		PlantTimerBomb = 1
	}
}
