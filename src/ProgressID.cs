/// <summary>
/// Holds string constants used as progress identifiers. Almost every value repeats its constant
/// name exactly; the Cycle 9 entries are the exception, and their values contain spaces, so
/// LynnCycle9 holds "Lynn Cycle 9". Because they are const, the text is compiled into code that
/// uses it, so a changed value takes effect only after that code is rebuilt. Most entries are
/// ordered alphabetically as text, and a numbered series such as CombatLevel1 to CombatLevel10
/// therefore puts 10 right after 1.
/// </summary>
public class ProgressID
{
    public const string AcceptedBarracksTask = "AcceptedBarracksTask";
    public const string AcceptedNelvariTask0 = "AcceptedNelvariTask0";
    public const string AcceptedNelvariTask1 = "AcceptedNelvariTask1";
    public const string AcceptedSunHavenTask0 = "AcceptedSunHavenTask0";
    public const string AcceptedSunHavenTask1 = "AcceptedSunHavenTask1";
    public const string AcceptedWithergateTask0 = "AcceptedWithergateTask0";
    public const string AcceptedWithergateTask1 = "AcceptedWithergateTask1";
    public const string AcceptGloriteThug = "AcceptGloriteThug";
    public const string AnneCutscene1 = "AnneCutscene1";
    public const string AnneHangoutCutscene1 = "AnneHangoutCutscene1";
    public const string Apartment = "Apartment";
    public const string BabyDragon = "BabyDragon";
    public const string BabyTiger = "BabyTiger";
    public const string BarracksComission = "BarracksComission";
    public const string BarracksIntroCutscene1 = "BarracksIntroCutscene1";
    public const string BarracksIntroCutscene2 = "BarracksIntroCutscene2";
    public const string BarracksIntroCutscene3 = "BarracksIntroCutscene3";
    public const string BarracksIntroCutscene4 = "BarracksIntroCutscene4";
    public const string BeachIntroCutscene1 = "BeachIntroCutscene1";
    public const string BeachIntroCutscene2 = "BeachIntroCutscene2";
    public const string BrokeQuarryRocks = "BrokeQuarryRocks";
    public const string BulletinBoardCutscene1 = "BulletinBoardCutscene1";
    public const string BulletinBoardCutscene2 = "BulletinBoardCutscene2";
    public const string CaughtIntroFish = "CaughtIntroFish";
    public const string ClearingTheRoadCutscene1 = "ClearingTheRoadCutscene1";
    public const string ClearingTheRoadCutscene2 = "ClearingTheRoadCutscene2";
    public const string CollectedGloriteCrystal = "CollectedGloriteCrystal";
    public const string CollectedWithergateCrystals = "CollectedWithergateCrystals";
    /// <summary>
    /// Sorted as text, so CombatLevel10 sits between 1 and 2. The Exploration, Farming and Mining
    /// series are ordered the same way, and this affects only how they are listed.
    /// </summary>
    public const string CombatLevel1 = "CombatLevel1";
    public const string CombatLevel10 = "CombatLevel10";
    public const string CombatLevel2 = "CombatLevel2";
    public const string CombatLevel3 = "CombatLevel3";
    public const string CombatLevel4 = "CombatLevel4";
    public const string CombatLevel5 = "CombatLevel5";
    public const string CombatLevel6 = "CombatLevel6";
    public const string CombatLevel7 = "CombatLevel7";
    public const string CombatLevel8 = "CombatLevel8";
    public const string CombatLevel9 = "CombatLevel9";
    public const string ConfrontingDynusCutscene1 = "ConfrontingDynusCutscene1";
    public const string ConfrontingDynusCutscene2 = "ConfrontingDynusCutscene2";
    public const string ConfrontingDynusCutscene3 = "ConfrontingDynusCutscene3";
    public const string ConfrontingDynusCutscene4 = "ConfrontingDynusCutscene4";
    public const string ConfrontingDynusCutscene5 = "ConfrontingDynusCutscene5";
    /// <summary>
    /// The Day entries are also sorted as text: 10, 14, 2, 21, 28, 3 and so on. The numbers are not
    /// consecutive; for example, there is no Day4. DayA and DayB follow as letter-suffixed entries.
    /// </summary>
    public const string Day10 = "Day10";
    public const string Day14 = "Day14";
    public const string Day2 = "Day2";
    public const string Day21 = "Day21";
    public const string Day28 = "Day28";
    public const string Day3 = "Day3";
    public const string Day5 = "Day5";
    public const string Day6 = "Day6";
    public const string Day7 = "Day7";
    public const string DayA = "DayA";
    public const string DayB = "DayB";
    public const string EliosLeftDay = "EliosLeftDay";
    public const string ExplorationLevel1 = "ExplorationLevel1";
    public const string ExplorationLevel10 = "ExplorationLevel10";
    public const string ExplorationLevel2 = "ExplorationLevel2";
    public const string ExplorationLevel3 = "ExplorationLevel3";
    public const string ExplorationLevel4 = "ExplorationLevel4";
    public const string ExplorationLevel5 = "ExplorationLevel5";
    public const string ExplorationLevel6 = "ExplorationLevel6";
    public const string ExplorationLevel7 = "ExplorationLevel7";
    public const string ExplorationLevel8 = "ExplorationLevel8";
    public const string ExplorationLevel9 = "ExplorationLevel9";
    public const string FarmingLevel1 = "FarmingLevel1";
    public const string FarmingLevel10 = "FarmingLevel10";
    public const string FarmingLevel2 = "FarmingLevel2";
    public const string FarmingLevel3 = "FarmingLevel3";
    public const string FarmingLevel4 = "FarmingLevel4";
    public const string FarmingLevel5 = "FarmingLevel5";
    public const string FarmingLevel6 = "FarmingLevel6";
    public const string FarmingLevel7 = "FarmingLevel7";
    public const string FarmingLevel8 = "FarmingLevel8";
    public const string FarmingLevel9 = "FarmingLevel9";
    public const string FarmSnaccoon = "FarmSnaccoon";
    public const string ForestASnaccoon = "ForestASnaccoon";
    public const string ForestFSnaccoon = "ForestFSnaccoon";
    public const string ForkedRoadMonster = "ForkedRoadMonster";
    public const string GeneralStoreCutscene = "GeneralStoreCutscene";
    public const string GloriteThugCutscene = "GloriteThugCutscene";
    public const string GoldRecord = "GoldRecord";
    public const string HitDummy3Times = "HitDummy3Times";
    public const string HitDummy3TimesAirborne = "HitDummy3TimesAirborne";
    public const string HitDummy5TimesCrossbow = "HitDummy5TimesCrossbow";
    public const string Intro = "Intro";
    public const string JourneyToDragonsMeetCutscene1 = "JourneyToDragonsMeetCutscene1";
    public const string JourneyToDragonsMeetCutscene2 = "JourneyToDragonsMeetCutscene2";
    public const string JourneyToWithergateCutscene1 = "JourneyToWithergateCutscene1";
    public const string JourneyToWithergateCutscene2 = "JourneyToWithergateCutscene2";
    public const string JourneyToWithergateCutscene3 = "JourneyToWithergateCutscene3";
    public const string JourneyToWithergateCutscene4 = "JourneyToWithergateCutscene4";
    public const string JourneyToWithergateCutscene5 = "JourneyToWithergateCutscene5";
    public const string LeftHouseFirstTime = "LeftHouseFirstTime";
    public const string Locked = "Locked";
    public const string LuciaCutscene1 = "LuciaCutscene1";
    public const string LuciaCutscene2 = "LuciaCutscene2";
    public const string LynnHangoutCutscene1 = "LynnHangoutCutscene1";
    public const string LynnHangoutCutscene2 = "LynnHangoutCutscene2";
    public const string MinesCutscene1 = "MinesCutscene1";
    /// <summary>
    /// The Mining series runs to 12, while the Combat, Exploration and Farming series stop at 10.
    /// </summary>
    public const string MiningLevel1 = "MiningLevel1";
    public const string MiningLevel10 = "MiningLevel10";
    public const string MiningLevel11 = "MiningLevel11";
    public const string MiningLevel12 = "MiningLevel12";
    public const string MiningLevel2 = "MiningLevel2";
    public const string MiningLevel3 = "MiningLevel3";
    public const string MiningLevel4 = "MiningLevel4";
    public const string MiningLevel5 = "MiningLevel5";
    public const string MiningLevel6 = "MiningLevel6";
    public const string MiningLevel7 = "MiningLevel7";
    public const string MiningLevel8 = "MiningLevel8";
    public const string MiningLevel9 = "MiningLevel9";
    public const string NelvariSnacoon = "NelvariSnacoon";
    public const string NorthTownMonster = "NorthTownMonster";
    /// <summary>
    /// From here the Cycle 9, Dating and MarriedTo entries are mixed together rather than kept in
    /// alphabetical order. A Cycle 9 value has spaces between its parts, so text made by joining a
    /// name with Cycle9 would not match it.
    /// </summary>
    public const string LynnCycle9 = "Lynn Cycle 9";
    public const string AnneCycle9 = "Anne Cycle 9";
    public const string CatherineCycle9 = "Catherine Cycle 9";
    public const string ClaudeCycle9 = "Claude Cycle 9";
    public const string DariusCycle9 = "Darius Cycle 9";
    /// <summary>
    /// Dating and the Cycle 9 entries each cover the same fifteen names as the RecordMail block in
    /// MailID.
    /// </summary>
    public const string DatingAnne = "DatingAnne";
    public const string DatingCatherine = "DatingCatherine";
    public const string DatingClaude = "DatingClaude";
    public const string DatingDarius = "DatingDarius";
    public const string DatingDonovan = "DatingDonovan";
    public const string DatingIris = "DatingIris";
    public const string DatingJun = "DatingJun";
    public const string DatingKitty = "DatingKitty";
    public const string DatingLiam = "DatingLiam";
    public const string DatingLucia = "DatingLucia";
    public const string DatingLynn = "DatingLynn";
    public const string DatingNathaniel = "DatingNathaniel";
    public const string DatingVaan = "DatingVaan";
    public const string DatingWornhardt = "DatingWornhardt";
    public const string DatingXyla = "DatingXyla";
    public const string DonovanCycle9 = "Donovan Cycle 9";
    public const string IrisCycle9 = "Iris Cycle 9";
    public const string JunCycle9 = "Jun Cycle 9";
    public const string KittyCycle9 = "Kitty Cycle 9";
    public const string LiamCycle9 = "Liam Cycle 9";
    public const string LuciaCycle9 = "Lucia Cycle 9";
    public const string MarriedToLynn = "MarriedToLynn";
    public const string MarriedToCatherine = "MarriedToCatherine";
    public const string MarriedToClaude = "MarriedToClaude";
    public const string MarriedToDarius = "MarriedToDarius";
    public const string MarriedToDonovan = "MarriedToDonovan";
    public const string MarriedToIris = "MarriedToIris";
    public const string MarriedToJun = "MarriedToJun";
    public const string MarriedToKitty = "MarriedToKitty";
    public const string MarriedToLiam = "MarriedToLiam";
    public const string MarriedToLucia = "MarriedToLucia";
    public const string MarriedToNathaniel = "MarriedToNathaniel";
    public const string MarriedToVaan = "MarriedToVaan";
    public const string MarriedToWornhardt = "MarriedToWornhardt";
    public const string MarriedToXyla = "MarriedToXyla";
    public const string NathanielCycle9 = "Nathaniel Cycle 9";
    public const string VaanCycle9 = "Vaan Cycle 9";
    public const string WornhardtCycle9 = "Wornhardt Cycle 9";
    public const string XylaCycle9 = "Xyla Cycle 9";
    public const string ObtainedWeapon = "ObtainedWeapon";
    public const string OpenedBulletinBoard = "OpenedBulletinBoard";
    public const string PlacedHouse = "PlacedHouse";
    public const string QuarryCutscene1 = "QuarryCutscene1";
    public const string QuarryCutscene2 = "QuarryCutscene2";
    /// <summary>
    /// The table does not group entries by kind, so single entries such as Raining and Slept sit
    /// among the cutscene and level entries.
    /// </summary>
    public const string Raining = "Raining";
    public const string ReadNelvariBook = "ReadNelvariBook";
    public const string Slept = "Slept";
    public const string SunArmor = "SunArmor";
    public const string TheSunDragonsProtectionCutscene1 = "TheSunDragonsProtectionCutscene1";
    public const string TheSunDragonsProtectionCutscene2 = "TheSunDragonsProtectionCutscene2";
    public const string TheSunDragonsProtectionCutscene3 = "TheSunDragonsProtectionCutscene3";
    public const string TheSunDragonsProtectionCutscene4 = "TheSunDragonsProtectionCutscene4";
    public const string TheSunDragonsProtectionCutscene5 = "TheSunDragonsProtectionCutscene5";
    public const string TimeOfNeedCutscene1 = "TimeOfNeedCutscene1";
    public const string TimeOfNeedCutscene2 = "TimeOfNeedCutscene2";
    public const string TopiPodCutscene = "TopiPodCutscene";
    public const string UnlockCafe = "UnlockCafe";
    public const string UnlockedNelvari = "UnlockedNelvari";
    public const string UnlockedWithergate = "UnlockedWithergate";
    public const string UnlockSalon = "UnlockSalon";
    public const string UnlockSalonBuilding = "UnlockSalonBuilding";
    public const string UnlockTravelingMerchants = "UnlockTravelingMerchants";
    public const string UsedEliosWater = "UsedEliosWater";
    public const string UsedWishingwell = "UsedWishingwell";
    public const string VaanFlyFarm = "VaanFlyFarm";
    public const string VaanFlyWheatfield = "VaanFlyWheatfield";
    public const string WithergateMask = "WithergateMask";
}
