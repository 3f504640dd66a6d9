// Stand-in for Forge networking: BMSLogger, the library's log window object (set when one exists in the scene).
namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class BMSLogger : MonoBehaviour
	{
		public static BMSLogger Instance { get; private set; }

		private void Awake()
		{
			if (Instance == null)
				Instance = this;
		}
	}
}
