// Stand-in for Quantum Console (QFSW): QuantumConsoleProcessor, the console's command table (kept by no command here).
namespace QFSW.QC
{
	public static partial class QuantumConsoleProcessor
	{
		public static void ClearCommandTable() { }
	}
}
