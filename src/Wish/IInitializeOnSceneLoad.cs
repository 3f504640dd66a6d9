/*
 * Requires a parameterless Initialize method and an integer Order property from implementers.
 */
namespace Wish
{
	public interface IInitializeOnSceneLoad
	{
		int Order { get; }
		void Initialize();
	}
}
