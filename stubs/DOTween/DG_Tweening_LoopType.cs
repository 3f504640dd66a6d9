// Stand-in for DOTween: LoopType (Restart is the default).
namespace DG.Tweening
{
	public enum LoopType
	{
		Restart,
		Yoyo,
	}
}
