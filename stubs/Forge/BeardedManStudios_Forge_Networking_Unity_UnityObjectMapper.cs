// Stand-in for Forge networking: UnityObjectMapper, the mapper the generated network objects use.
namespace BeardedManStudios.Forge.Networking.Unity
{
	public partial class UnityObjectMapper : ObjectMapper
	{
		private static UnityObjectMapper instance;
		public static new UnityObjectMapper Instance { get { return instance ?? (instance = new UnityObjectMapper()); } }
	}
}
