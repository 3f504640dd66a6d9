// Stand-in for DOTween: UpdateType (Normal is the default; Late runs with Normal, Fixed on the physics step).
namespace DG.Tweening
{
	public enum UpdateType
	{
		Normal,
		Late,
		Fixed,
	}
}
