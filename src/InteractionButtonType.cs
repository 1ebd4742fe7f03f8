/*
 * What the context interaction button is offered for, and the kind of a Building. The ordinals
 * matter: InteractiveButton.ToggleInteractionButton uses (int)type - 1 as the index of its
 * inspector array of sub-button groups, so None must be 0 and Vehicle is group 0, People group 1,
 * Building group 2, GunStore group 3, Restaurant group 4, Blast group 5 and DanceBar group 6.
 * Vehicle to Blast follow the order Pedestrian.OnTriggerStay clears them in; DanceBar, missing
 * from that list, comes last.
 */
public enum InteractionButtonType
{
	None = 0,
	Vehicle = 1,
	People = 2,
	Building = 3,
	GunStore = 4,
	Restaurant = 5,
	Blast = 6,
	DanceBar = 7
}
