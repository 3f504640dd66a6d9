using UnityEngine;

namespace Wish
{
	/// <summary>
	/// The mine floor of the loaded mine scene: its tier decides which unlock flags its lock and
	/// gate read.
	/// </summary>
	public class MineGenerator2 : MonoBehaviour
	{
		// The deepest mine tier loaded in this world, kept in its progress: the night clears the
		// temporary unlock of every tier up to it.
		private const string DeepestTierID = "minesDeepestTier";

		public static MineGenerator2 Instance { get; private set; }

		[SerializeField] private int _tier = 1;

		public int tier
		{
			get => _tier;
			set
			{
				_tier = value;
				RecordDeepestTier();
			}
		}

		private void Awake()
		{
			Instance = this;
			RecordDeepestTier();
		}

		private void RecordDeepestTier()
		{
			if (GameSave.Instance != null && GameSave.Instance.CurrentWorld != null && _tier > GameSave.Instance.GetProgressIntWorld(DeepestTierID))
				GameSave.Instance.SetProgressIntWorld(DeepestTierID, _tier);
		}

		private void OnDestroy()
		{
			if (Instance == this) Instance = null;
		}

		// Temporary (one-day) unlocks of every tier loaded so far end overnight.
		public static void RemoveTempUnlocks()
		{
			if (GameSave.Instance == null) return;
			for (int i = 0; i <= GameSave.Instance.GetProgressIntWorld(DeepestTierID); i++)
			{
				if (GameSave.Instance.GetProgressBoolWorld("minesUnlockTemp" + i))
					GameSave.Instance.SetProgressBoolWorld("minesUnlockTemp" + i, false);
			}
		}
	}
}
