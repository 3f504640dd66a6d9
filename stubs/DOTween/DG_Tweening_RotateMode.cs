// Stand-in for DOTween: RotateMode (Fast takes the shortest way, FastBeyond360 turns the full amount).
namespace DG.Tweening
{
	public enum RotateMode
	{
		Fast,
		FastBeyond360,
	}
}
