namespace Wish
{
	/// <summary>
	/// Numbered 0–3, so Exploration is the default; Player.AddEXP gives it no flat bonus.
	/// </summary>
	public enum ProfessionType
	{
		Exploration,
		Combat,
		Mining,
		Farming,
	}
}
