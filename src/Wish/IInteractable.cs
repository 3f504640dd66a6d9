/*
 * Requires start and end interaction by integer type, target toggles and an InteractionPoint.
 */
namespace Wish
{
	public interface IInteractable
	{
		void Interact(int interactType);
		void EndInteract(int interactType);
		void Target();
		void UnTarget();
		InteractionInfo InteractionPoint { get; }
	}
}
