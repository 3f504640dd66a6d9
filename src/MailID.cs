/// <summary>
/// Holds string constants used as identifiers, and each value is the exact text of its own name.
/// Because they are const, the text is compiled into any code that uses it, so changing a value
/// only takes effect after that code is rebuilt, and any stored data holding the old text would
/// stop matching. Most entries come in name pairs ending in 10 and 40, with a block ending in
/// RecordMail and a few single entries.
/// </summary>
public class MailID
{
    /// <summary>
    /// Each name here has a Mail10 and Mail40 pair, with the number written straight after Mail and
    /// no separator.
    /// </summary>
    public const string AnneMail10 = "AnneMail10";
    public const string AnneMail40 = "AnneMail40";
    public const string BernardWelcome = "BernardWelcome";
    public const string CatherineMail10 = "CatherineMail10";
    public const string CatherineMail40 = "CatherineMail40";
    public const string ClaudeMail10 = "ClaudeMail10";
    public const string ClaudeMail40 = "ClaudeMail40";
    public const string DariusMail10 = "DariusMail10";
    public const string DariusMail40 = "DariusMail40";
    public const string DonovanMail10 = "DonovanMail10";
    public const string DonovanMail40 = "DonovanMail40";
    public const string IrisMail10 = "IrisMail10";
    public const string IrisMail40 = "IrisMail40";
    public const string JunMail10 = "JunMail10";
    public const string JunMail40 = "JunMail40";
    /// <summary>
    /// These five entries have no name pair or numeric suffix and sit between the pairs; their
    /// order has no effect, since each is reached by its constant name.
    /// </summary>
    public const string BabyDragonMail = "BabyDragonMail";
    public const string BabyTigerMail = "BabyTigerMail";
    public const string GoldenRecordAndFiveCustomRecordsMail = "GoldenRecordAndFiveCustomRecordsMail";
    public const string SparklingSundressandArmorMail = "SparklingSundressandArmorMail";
    public const string WithergateMaskMail = "WithergateMaskMail";
    public const string KittyMail10 = "KittyMail10";
    public const string KittyMail40 = "KittyMail40";
    public const string LiamMail10 = "LiamMail10";
    public const string LiamMail40 = "LiamMail40";
    public const string LuciaMail10 = "LuciaMail10";
    public const string LuciaMail40 = "LuciaMail40";
    public const string LynnMail10 = "LynnMail10";
    public const string LynnMail40 = "LynnMail40";
    public const string NathanielMail10 = "NathanielMail10";
    public const string NathanielMail40 = "NathanielMail40";
    /// <summary>
    /// The RecordMail block has one entry for each of fifteen names, including Vaan, Wornhardt and
    /// Xyla, whose numbered entries follow.
    /// </summary>
    public const string AnneRecordMail = "AnneRecordMail";
    public const string CatherineRecordMail = "CatherineRecordMail";
    public const string ClaudeRecordMail = "ClaudeRecordMail";
    public const string DariusRecordMail = "DariusRecordMail";
    public const string DonovanRecordMail = "DonovanRecordMail";
    public const string IrisRecordMail = "IrisRecordMail";
    public const string JunRecordMail = "JunRecordMail";
    public const string KittyRecordMail = "KittyRecordMail";
    public const string LiamRecordMail = "LiamRecordMail";
    public const string LuciaRecordMail = "LuciaRecordMail";
    public const string LynnRecordMail = "LynnRecordMail";
    public const string NathanielRecordMail = "NathanielRecordMail";
    public const string VaanRecordMail = "VaanRecordMail";
    public const string WornhardtRecordMail = "WornhardtRecordMail";
    public const string XylaRecordMail = "XylaRecordMail";
    /// <summary>
    /// Unlike the other numbered pairs, these two leave out Mail and end in 35 rather than 40, so
    /// text built from a name plus Mail10 or Mail40 would not produce them.
    /// </summary>
    public const string Vaan10 = "Vaan10";
    public const string Vaan35 = "Vaan35";
    public const string WornhardtMail10 = "WornhardtMail10";
    public const string WornhardtMail40 = "WornhardtMail40";
    public const string XylaMail10 = "XylaMail10";
    public const string XylaMail40 = "XylaMail40";
}
