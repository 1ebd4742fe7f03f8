/*
 * The interactions the player can perform on foot, held in GenericControllable.interactionType
 * and shown as sub-buttons of the interaction button. None means no interaction is playing.
 * The other values follow the order Pedestrian.CheckInteraction tests them in.
 */
public enum InteractionType
{
	None,
	PlantTimerBomb,
	ShowMiddleFinger,
	Slap,
	Dance
}
