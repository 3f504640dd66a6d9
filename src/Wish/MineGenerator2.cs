using UnityEngine;

namespace Wish
{
	/// <summary>
	/// The mine floor of the loaded mine scene: its tier decides which unlock flags its lock and
	/// gate read.
	/// </summary>
	public class MineGenerator2 : MonoBehaviour
	{
		// The highest mine tier whose temporary unlock is cleared each night.
		private const int MaxTier = 20;

		public static MineGenerator2 Instance { get; private set; }

		[SerializeField] private int _tier = 1;

		public int tier
		{
			get => _tier;
			set => _tier = value;
		}

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this) Instance = null;
		}

		// Temporary (one-day) unlocks of every tier end overnight.
		public static void RemoveTempUnlocks()
		{
			if (GameSave.Instance == null) return;
			for (int i = 0; i <= MaxTier; i++)
			{
				if (GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp" + i))
					GameSave.Instance.SetProgressBoolWorld("minesUnlockTemp" + i, false);
			}
		}
	}
}
