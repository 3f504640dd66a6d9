/*
 * Each send first checks and sets a character progress flag named "SentMail" plus the mail id.
 * Calling UpdateMailForDay again on later days therefore adds nothing already sent. Attachments
 * come from the inspector-filled _mailContents list, matched by mail id. They are stored as an
 * ItemAmount list in a MailData placed under that id in the current character's Mail dictionary.
 * The singleton Instance is set in Awake and cleared in OnDestroy only if it still points at this
 * object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Wish
{
	/// <summary>
	/// Delivers each mail once, into CharacterData.Mail under its MailID, on the first day update
	/// where its condition holds: the welcome letter at once, friendship letters at relationship
	/// levels, add-on letters once their add-on flag is set.
	/// </summary>
	public class MailManager : MonoBehaviour
	{
		[Serializable]
		private class MailContent
		{
			public string mailID;
			public List<ItemInfo> items = new List<ItemInfo>();
		}

		/// <summary>
		/// Inspector-set attachments. A mail id with no entry here is still delivered, with an
		/// empty item list.
		/// </summary>
		[SerializeField] private List<MailContent> _mailContents = new List<MailContent>();

		/// <summary>
		/// Thresholds are compared with &gt;=, so reaching exactly 10 sends the first letter.
		/// Vaan's second letter comes at 35 instead of 40.
		/// </summary>
		private static readonly (string npc, float relationship, string mailID)[] RelationshipMail =
		{
			("Anne", 10f, MailID.AnneMail10), ("Anne", 40f, MailID.AnneMail40),
			("Catherine", 10f, MailID.CatherineMail10), ("Catherine", 40f, MailID.CatherineMail40),
			("Claude", 10f, MailID.ClaudeMail10), ("Claude", 40f, MailID.ClaudeMail40),
			("Darius", 10f, MailID.DariusMail10), ("Darius", 40f, MailID.DariusMail40),
			("Donovan", 10f, MailID.DonovanMail10), ("Donovan", 40f, MailID.DonovanMail40),
			("Iris", 10f, MailID.IrisMail10), ("Iris", 40f, MailID.IrisMail40),
			("Jun", 10f, MailID.JunMail10), ("Jun", 40f, MailID.JunMail40),
			("Kitty", 10f, MailID.KittyMail10), ("Kitty", 40f, MailID.KittyMail40),
			("Liam", 10f, MailID.LiamMail10), ("Liam", 40f, MailID.LiamMail40),
			("Lucia", 10f, MailID.LuciaMail10), ("Lucia", 40f, MailID.LuciaMail40),
			("Lynn", 10f, MailID.LynnMail10), ("Lynn", 40f, MailID.LynnMail40),
			("Nathaniel", 10f, MailID.NathanielMail10), ("Nathaniel", 40f, MailID.NathanielMail40),
			("Vaan", 10f, MailID.Vaan10), ("Vaan", 35f, MailID.Vaan35),
			("Wornhardt", 10f, MailID.WornhardtMail10), ("Wornhardt", 40f, MailID.WornhardtMail40),
			("Xyla", 10f, MailID.XylaMail10), ("Xyla", 40f, MailID.XylaMail40)
		};

		/// <summary>
		/// Add-on flags set by the main menu when the add-on is owned.
		/// </summary>
		private static readonly (string flag, string mailID)[] AddOnMail =
		{
			("BabyDragon", MailID.BabyDragonMail),
			("BabyTiger", MailID.BabyTigerMail),
			("WithergateMask", MailID.WithergateMaskMail),
			("SunArmor", MailID.SparklingSundressandArmorMail),
			("GoldRecord", MailID.GoldenRecordAndFiveCustomRecordsMail)
		};

		public static MailManager Instance { get; private set; }

		private void Awake()
		{
			Instance = this;
		}

		private void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		public void UpdateMailForDay()
		{
			// This call is repeated every day; after the first send, its flag turns it into an
			// immediate return.
			SendMail(MailID.BernardWelcome);

			Dictionary<string, float> relationships = GameSave.CurrentCharacter.Relationships;
			foreach ((string npc, float relationship, string mailID) in RelationshipMail)
			{
				// An NPC with no entry in Relationships gets no letter, whatever the threshold.
				if (relationships.TryGetValue(npc, out float level) && level >= relationship)
				{
					SendMail(mailID);
				}
			}

			foreach ((string flag, string mailID) in AddOnMail)
			{
				if (GameSave.Instance.GetProgressBoolCharacter(flag))
				{
					SendMail(mailID);
				}
			}
		}

		private void SendMail(string mailID)
		{
			string sentKey = "SentMail" + mailID;
			if (GameSave.Instance.GetProgressBoolCharacter(sentKey))
			{
				return;
			}
			GameSave.Instance.SetProgressBoolCharacter(sentKey, true);

			List<ItemAmount> items = new List<ItemAmount>();
			MailContent content = _mailContents.Find(mail => mail.mailID == mailID);
			if (content != null)
			{
				foreach (ItemInfo info in content.items)
				{
					// Entries with no item asset are skipped; the amount is copied as configured.
					if (info.item)
					{
						items.Add(new ItemAmount { item = info.item.GetItem(), amount = info.amount });
					}
				}
			}
			// Indexer assignment replaces any existing entry under the same id instead of
			// throwing.
			GameSave.CurrentCharacter.Mail[mailID] = new MailData { items = items };
		}
	}
}
