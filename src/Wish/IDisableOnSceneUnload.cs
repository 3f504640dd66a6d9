/*
 * Requires a parameterless Disable method and an integer Order property from implementers.
 */
namespace Wish
{
	public interface IDisableOnSceneUnload
	{
		int Order { get; }
		void Disable();
	}
}
