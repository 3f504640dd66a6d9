namespace Wish
{
    using System;
    using System.Collections.Generic;
    using ZeroFormatter;
    using ZeroFormatter.Internal;
    using ZeroFormatter.Segments;

    [ZeroFormattable]
    public class CharacterData 
    {
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<byte, string> StyleData { get { return styleData ?? (styleData = new System.Collections.Generic.Dictionary<byte, string>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData> Items { get { return items ?? (items = new System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<int, byte[]> Progress { get { return progress ?? (progress = new System.Collections.Generic.Dictionary<int, byte[]>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<string, float> Relationships { get { return relationships ?? (relationships = new System.Collections.Generic.Dictionary<string, float>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<ProfessionType, global::Wish.Profession> Professions { get { return professions ?? (professions = new System.Collections.Generic.Dictionary<ProfessionType, global::Wish.Profession>()); } }
        public static UnityEngine.Events.UnityAction<ProfessionType, float> onAddEXP;
        public static UnityEngine.Events.UnityAction<ProfessionType, int> onLevelUp;
        public void AddExp(ProfessionType professionType, float amount)
        {
            Professions[professionType].experience += amount;
            var lastLevel = Professions[professionType].level;
            var newLevel = Profession.GetLevelFromExp(Professions[professionType].experience);
            Professions[professionType].level = newLevel;
            if (lastLevel != newLevel)
            {
                if (newLevel > lastLevel)
                {
                    onLevelUp?.Invoke(professionType, newLevel);
                }
            }

            onAddEXP?.Invoke(professionType, amount);
        }

        public string StyleDataAsString()
        {
            string data = "";
            for (byte i = 0; i < StyleData.Count; i++)
            {
                string val = StyleData[i];
                if (val == "")
                    data += ("null ");
                else
                    data += (val + " ");
            }
            return data;
        }

        [Index(11)]
        public virtual System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>> questData { get; set; }

        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>> QuestData { get { return questData ?? (questData = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, byte[]>>()); } }
        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<StatType, float> StatBonuses { get { return statBonuses ?? (statBonuses = new System.Collections.Generic.Dictionary<StatType, float>()); } }

        public void AddStatBonus(StatType stat, float statIncrease)
        {
            if (GameSave.Instance.CurrentSave.characterData.StatBonuses.ContainsKey(stat))
                GameSave.Instance.CurrentSave.characterData.StatBonuses[stat] +=  statIncrease;
            else
                GameSave.Instance.CurrentSave.characterData.StatBonuses[stat] = statIncrease;
            NotificationStack.Instance.SendNotification("+" + (int)statIncrease + " " + stat, 0, 0, true, false);
            if (stat == StatType.Mana)
                ParticleManager.Instance.InstantiateParticle(Prefabs.Instance.manaGainParticles, Player.Instance.Graphics.position, 3, Player.Instance.Graphics);
        }

        [IgnoreFormat]
        public System.Collections.Generic.Dictionary<string, MailData> Mail { get { return mail ?? (mail = new System.Collections.Generic.Dictionary<string, MailData>()); } }
        [IndexAttribute(0)]
        public virtual string characterName { get; set; }

        [IndexAttribute(1)]
        public virtual System.Collections.Generic.Dictionary<byte, string> styleData { get; set; } = new System.Collections.Generic.Dictionary<byte, string>();

        [IndexAttribute(2)]
        public virtual System.Collections.Generic.Dictionary<short, global::Wish.InventoryItemData> items { get; set; }

        [IndexAttribute(3)]
        public virtual bool male { get; set; } = true;

        [IndexAttribute(4)]
        public virtual global::Wish.SerializedVector2 position { get; set; }

        [IndexAttribute(5)]
        public virtual int sceneID { get; set; }

        [IndexAttribute(6)]
        public virtual System.Collections.Generic.Dictionary<int, int> foodStats { get; set; } = new System.Collections.Generic.Dictionary<int, int>();

        [IndexAttribute(7)]
        public virtual System.Collections.Generic.Dictionary<int, byte[]> progress { get; set; } = new System.Collections.Generic.Dictionary<int, byte[]>();

        [IndexAttribute(8)]
        public virtual byte race { get; set; }

        [IndexAttribute(9)]
        public virtual System.Collections.Generic.Dictionary<string, float> relationships { get; set; } = new System.Collections.Generic.Dictionary<string, float>();

        [IndexAttribute(10)]
        public virtual System.Collections.Generic.Dictionary<ProfessionType, global::Wish.Profession> professions { get; set; } = new System.Collections.Generic.Dictionary<ProfessionType, global::Wish.Profession>();

        [IndexAttribute(12)]
        public virtual System.Collections.Generic.Dictionary<StatType, float> statBonuses { get; set; } = new System.Collections.Generic.Dictionary<StatType, float>();

        [IndexAttribute(13)]
        public virtual System.Collections.Generic.Dictionary<string, global::Wish.MailData> mail { get; set; } = new System.Collections.Generic.Dictionary<string, global::Wish.MailData>();

        [IndexAttribute(14)]
        public virtual global::Wish.PetItem pet { get; set; }

        [IndexAttribute(15)]
        public virtual byte characterIndex { get; set; }
    }
}
