/*
 * Exposes each term of the category Tabellenblatt1 as a read-only static string property, so
 * callers can write ScriptLocalization.Tabellenblatt1.usa instead of typing a raw key. Every
 * getter passes one constant key of the form "Tabellenblatt1/<term>" to
 * LocalizationManager.GetTranslation from the I2 localization library and returns that result
 * unchanged. Neither class has a field, cache or counter, so reads share no state here and may
 * happen in any order. Whatever state the lookup depends on lives in LocalizationManager. The
 * properties are declared in ordinal order of their term strings: terms starting with '#' first,
 * then terms starting with a digit, then an uppercase letter, then a lowercase letter.
 */
namespace I2.Loc
{
    /// <summary>
    /// Static container whose only member is the nested category class. As a static class it cannot
    /// be instantiated, so callers always reach the texts through the two-level name
    /// ScriptLocalization.Tabellenblatt1.&lt;Property&gt;.
    /// </summary>
    public static class ScriptLocalization {
        /// <summary>
        /// The class name repeats the category written before the slash in every key below, but
        /// only the string literals take part in the lookup. Renaming this class therefore changes
        /// nothing at run time, while renaming the category in the term data would mean editing
        /// every literal. Property names follow fixed rules visible throughout: a leading '#'
        /// becomes '_', a leading digit gets a '_' in front, and spaces, commas and hyphens become
        /// '_'.
        /// </summary>
        public static class Tabellenblatt1 {
            /// <summary>
            /// The term is "#05_TM_goaltext1". A '#' cannot begin a C# identifier, so the name uses
            /// '_' in its place, and because that '_' already stands before the digit 0, no second
            /// underscore is added. The plain term "05_TM_Nation" further down also yields a name
            /// beginning "_05_TM_". Two terms that differ only by a leading '#' would therefore
            /// need the same name and could not both have properties in this class.
            /// </summary>
            public static string _05_TM_goaltext1 {
                // Nothing is cached: each read of the property repeats the GetTranslation call. A
                // caller that stores the returned string keeps that exact text, and only a fresh
                // read asks LocalizationManager again. No null check, trimming or fallback happens
                // here, so whatever GetTranslation returns, including for a term it cannot
                // resolve, reaches the caller as is.
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext1"); }
            }
            /// <summary>
            /// goaltext2 through goaltext8 differ from goaltext1 only in the last digit of both
            /// name and key. When adding or renaming one, the key literal and the property name
            /// must be changed together, because the name alone selects no text.
            /// </summary>
            public static string _05_TM_goaltext2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext2"); }
            }
            public static string _05_TM_goaltext3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext3"); }
            }
            public static string _05_TM_goaltext4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext4"); }
            }
            public static string _05_TM_goaltext5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext5"); }
            }
            public static string _05_TM_goaltext6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext6"); }
            }
            public static string _05_TM_goaltext7 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext7"); }
            }
            /// <summary>
            /// The goaltext terms run from 1 to 8 without zero padding. Since none of them reaches
            /// two digits, ordinal order still matches numeric order here, unlike the unpadded
            /// 09_TD_ terms below, where 10 sorts before 2.
            /// </summary>
            public static string _05_TM_goaltext8 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_goaltext8"); }
            }
            /// <summary>
            /// The opttext terms use two-digit numbers 01 to 10, so this key ends in "01", not "1".
            /// Reading _05_TM_opttext01 looks up "Tabellenblatt1/#05_TM_opttext01". A literal
            /// ending in "opttext1" would name a different term that has no property here.
            /// </summary>
            public static string _05_TM_opttext01 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext01"); }
            }
            public static string _05_TM_opttext02 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext02"); }
            }
            public static string _05_TM_opttext03 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext03"); }
            }
            public static string _05_TM_opttext04 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext04"); }
            }
            public static string _05_TM_opttext05 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext05"); }
            }
            public static string _05_TM_opttext06 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext06"); }
            }
            public static string _05_TM_opttext07 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext07"); }
            }
            public static string _05_TM_opttext08 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext08"); }
            }
            public static string _05_TM_opttext09 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext09"); }
            }
            /// <summary>
            /// With zero padding, "10" compares after "09" in ordinal order, so this entry stays
            /// last in its group. The group holds ten properties, 01 through 10.
            /// </summary>
            public static string _05_TM_opttext10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_opttext10"); }
            }
            /// <summary>
            /// The plytext terms are padded the same way and run from 01 to 22, twenty-two
            /// properties in all. The three "#05_TM_" groups appear in the order goaltext, opttext,
            /// plytext because their first differing letters g, o and p compare in that order.
            /// </summary>
            public static string _05_TM_plytext01 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext01"); }
            }
            public static string _05_TM_plytext02 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext02"); }
            }
            public static string _05_TM_plytext03 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext03"); }
            }
            public static string _05_TM_plytext04 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext04"); }
            }
            public static string _05_TM_plytext05 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext05"); }
            }
            public static string _05_TM_plytext06 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext06"); }
            }
            public static string _05_TM_plytext07 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext07"); }
            }
            public static string _05_TM_plytext08 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext08"); }
            }
            public static string _05_TM_plytext09 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext09"); }
            }
            public static string _05_TM_plytext10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext10"); }
            }
            public static string _05_TM_plytext11 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext11"); }
            }
            /// <summary>
            /// Trace: _05_TM_plytext12 passes "Tabellenblatt1/#05_TM_plytext12". Dropping the '#'
            /// from the literal would make it look up the term "05_TM_plytext12", which has no
            /// property in this class.
            /// </summary>
            public static string _05_TM_plytext12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext12"); }
            }
            public static string _05_TM_plytext13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext13"); }
            }
            public static string _05_TM_plytext14 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext14"); }
            }
            public static string _05_TM_plytext15 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext15"); }
            }
            public static string _05_TM_plytext16 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext16"); }
            }
            public static string _05_TM_plytext17 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext17"); }
            }
            public static string _05_TM_plytext18 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext18"); }
            }
            public static string _05_TM_plytext19 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext19"); }
            }
            public static string _05_TM_plytext20 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext20"); }
            }
            public static string _05_TM_plytext21 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext21"); }
            }
            /// <summary>
            /// plytext22 is the highest plytext number present. A step 23 would need a term in the
            /// data and a new property with the matching literal, since nothing in this class
            /// enumerates or computes the numbers.
            /// </summary>
            public static string _05_TM_plytext22 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#05_TM_plytext22"); }
            }
            /// <summary>
            /// The "#13_PromoScreen" terms are numbered 1 to 6 and then continue with X, XX and
            /// XXX. The digits '1' to '6' (0x31 to 0x36) compare below 'X' (0x58), so the lettered
            /// terms follow the numbered ones.
            /// </summary>
            public static string _13_PromoScreen1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen1"); }
            }
            public static string _13_PromoScreen2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen2"); }
            }
            public static string _13_PromoScreen3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen3"); }
            }
            public static string _13_PromoScreen4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen4"); }
            }
            public static string _13_PromoScreen5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen5"); }
            }
            public static string _13_PromoScreen6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreen6"); }
            }
            /// <summary>
            /// X, XX and XXX are three distinct terms, and the X characters are passed as literal
            /// text. Each is a prefix of the next, and ordinal comparison puts a prefix ahead of
            /// the longer string, which gives the order X, XX, XXX.
            /// </summary>
            public static string _13_PromoScreenX {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreenX"); }
            }
            public static string _13_PromoScreenXX {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreenXX"); }
            }
            public static string _13_PromoScreenXXX {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#13_PromoScreenXXX"); }
            }
            /// <summary>
            /// The text after the slash contains a comma followed by a space. Each of these
            /// characters becomes '_' in the name, which is why two underscores stand between
            /// ACHIEVEMENTS and ALSO. The key keeps the comma and spaces exactly, so changing the
            /// spacing in the literal would name another term.
            /// </summary>
            public static string _ACHIEVEMENTS__ALSO_USED_FOR_STEAM {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#ACHIEVEMENTS, ALSO USED FOR STEAM"); }
            }
            /// <summary>
            /// Among the '#' terms, the uppercase ones (ALLIANCES through SUPERWEAPONS) come before
            /// the lowercase ones (cobalt through tsar), because every uppercase letter has a lower
            /// code than any lowercase letter.
            /// </summary>
            public static string _ALLIANCES {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#ALLIANCES"); }
            }
            /// <summary>
            /// The term "#CHINESE VERSION ONLY" has two spaces, and each becomes '_' in the name.
            /// Trace: reading _CHINESE_VERSION_ONLY sends "Tabellenblatt1/#CHINESE VERSION ONLY"
            /// with both spaces intact.
            /// </summary>
            public static string _CHINESE_VERSION_ONLY {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#CHINESE VERSION ONLY"); }
            }
            public static string _CITIES {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#CITIES"); }
            }
            public static string _LANGUAGE_SWITCHER {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#LANGUAGE SWITCHER"); }
            }
            public static string _MAILCHIMP {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#MAILCHIMP"); }
            }
            public static string _MISC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#MISC"); }
            }
            /// <summary>
            /// "#NAP" maps to _NAP, while the terms that begin "NAP_" without a '#' keep names with
            /// no leading underscore, because a letter may start an identifier. A property for a
            /// plain term "NAP" would therefore be named NAP and would not clash with this one.
            /// </summary>
            public static string _NAP {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#NAP"); }
            }
            public static string _SUPERWEAPONS {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#SUPERWEAPONS"); }
            }
            /// <summary>
            /// _cobalt reads "#cobalt", a term separate from "cobalt_description" and
            /// "cobalt_short" further down, and reading it fetches neither of those. The same split
            /// holds for _infiltrators, _irondome, _satellite, _stealthbomber and _tsar, each of
            /// which has its own description and short companions among the lowercase terms.
            /// </summary>
            public static string _cobalt {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#cobalt"); }
            }
            public static string _infiltrators {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#infiltrators"); }
            }
            public static string _irondome {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#irondome"); }
            }
            /// <summary>
            /// Underscores inside a term are legal in identifiers and pass into the name unchanged;
            /// only the leading '#' is replaced. Trace: "#newsletter_backup" becomes
            /// _newsletter_backup.
            /// </summary>
            public static string _newsletter_backup {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#newsletter_backup"); }
            }
            public static string _satellite {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#satellite"); }
            }
            public static string _stealthbomber {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#stealthbomber"); }
            }
            /// <summary>
            /// _tsar is the last '#' term. After it, keys no longer start with '#', and ordinal
            /// order continues with terms starting with a digit, because '#' (0x23) is below '0'
            /// (0x30).
            /// </summary>
            public static string _tsar {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/#tsar"); }
            }
            /// <summary>
            /// A term starting with a digit cannot name a property directly, so "01_TM_Title"
            /// becomes _01_TM_Title. Unlike the '#' case, the key has no extra character; the
            /// underscore exists only in the name. Trace: reading _01_TM_Title sends
            /// "Tabellenblatt1/01_TM_Title".
            /// </summary>
            public static string _01_TM_Title {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/01_TM_Title"); }
            }
            /// <summary>
            /// intro1 and intro2 come after Title because lowercase 'i' compares above uppercase
            /// 'T'. The trailing digit then orders the two intro terms, and touchtoplay follows
            /// because 't' exceeds 'i'.
            /// </summary>
            public static string _01_TM_intro1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/01_TM_intro1"); }
            }
            public static string _01_TM_intro2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/01_TM_intro2"); }
            }
            public static string _01_TM_touchtoplay {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/01_TM_touchtoplay"); }
            }
            /// <summary>
            /// The "02_TM_" terms appear in ordinal order: every term starting with an uppercase
            /// letter, from Attack to TurnGlobeRight, then controls and howtoplay. The order has no
            /// effect on lookups, but a new term would go wherever this comparison places it if the
            /// file is to stay sorted.
            /// </summary>
            public static string _02_TM_Attack {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Attack"); }
            }
            /// <summary>
            /// BuildCruise, BuildICBM and BuildIRBM share the prefix Build. 'C' sorts before 'I',
            /// and between ICBM and IRBM the second letters 'C' and 'R' decide.
            /// </summary>
            public static string _02_TM_BuildCruise {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_BuildCruise"); }
            }
            public static string _02_TM_BuildICBM {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_BuildICBM"); }
            }
            public static string _02_TM_BuildIRBM {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_BuildIRBM"); }
            }
            public static string _02_TM_Complete {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Complete"); }
            }
            public static string _02_TM_Continue {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Continue"); }
            }
            /// <summary>
            /// _02_TM_Credits and _03_TM_Credits are separate keys, because the number in front is
            /// part of the term. Changing the translation of one leaves the other as it is.
            /// </summary>
            public static string _02_TM_Credits {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Credits"); }
            }
            public static string _02_TM_Debuild {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Debuild"); }
            }
            public static string _02_TM_Expand {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Expand"); }
            }
            public static string _02_TM_FastForward {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_FastForward"); }
            }
            public static string _02_TM_FirstStrike {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_FirstStrike"); }
            }
            public static string _02_TM_Options {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Options"); }
            }
            public static string _02_TM_Pause {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Pause"); }
            }
            public static string _02_TM_QuickDefend {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_QuickDefend"); }
            }
            /// <summary>
            /// This is one of three Quit properties, alongside _08_TM_Quit and _10_TM_Quit. Each
            /// resolves its own term independently, so they may carry different texts.
            /// </summary>
            public static string _02_TM_Quit {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Quit"); }
            }
            public static string _02_TM_Research {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Research"); }
            }
            public static string _02_TM_Scan {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Scan"); }
            }
            public static string _02_TM_Start {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_Start"); }
            }
            /// <summary>
            /// SuperWeapon1 and SuperWeapon2 are not padded. A term ending in 10 would therefore
            /// sort between these two rather than after them.
            /// </summary>
            public static string _02_TM_SuperWeapon1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_SuperWeapon1"); }
            }
            public static string _02_TM_SuperWeapon2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_SuperWeapon2"); }
            }
            public static string _02_TM_TurnGlobeLeft {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_TurnGlobeLeft"); }
            }
            public static string _02_TM_TurnGlobeRight {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_TurnGlobeRight"); }
            }
            /// <summary>
            /// controls follows TurnGlobeRight because 'c' (0x63) is greater than 'T' (0x54). As a
            /// result, terms starting with a lowercase letter close most numbered groups in this
            /// class.
            /// </summary>
            public static string _02_TM_controls {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_controls"); }
            }
            public static string _02_TM_howtoplay {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/02_TM_howtoplay"); }
            }
            /// <summary>
            /// Six properties here end in Back: _03_TM_Back, _04_TM_Back, _06_TM_Button_Back,
            /// _07_TM_Back, _08_TM_Back and _09_TM_Back. Each names its own term, so a caller must
            /// use the exact one whose key it needs, and changing one text leaves the other five
            /// untouched.
            /// </summary>
            public static string _03_TM_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/03_TM_Back"); }
            }
            public static string _03_TM_Credits {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/03_TM_Credits"); }
            }
            public static string _03_TM_Soundtrack {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/03_TM_Soundtrack"); }
            }
            /// <summary>
            /// _04_Line1_TechLvl precedes the "04_M_" terms because, after the shared "04_", 'L'
            /// (0x4C) compares below 'M' (0x4D).
            /// </summary>
            public static string _04_Line1_TechLvl {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_Line1_TechLvl"); }
            }
            /// <summary>
            /// The "04_M_" terms join two uppercase segments, such as EU and ConAfr, into one key.
            /// This class never splits or combines these segments; each property reads exactly one
            /// whole term.
            /// </summary>
            public static string _04_M_EU_ConAfr {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_EU_ConAfr"); }
            }
            public static string _04_M_EU_IndPak {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_EU_IndPak"); }
            }
            public static string _04_M_EU_SAfrica {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_EU_SAfrica"); }
            }
            public static string _04_M_IP_iran {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_IP_iran"); }
            }
            public static string _04_M_NK_ConOze {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_NK_ConOze"); }
            }
            public static string _04_M_NK_australia {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_NK_australia"); }
            }
            public static string _04_M_NK_israel {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_NK_israel"); }
            }
            public static string _04_M_RU_china {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_RU_china"); }
            }
            /// <summary>
            /// USA_SAmerica precedes USA_brazil and USA_russia: after "USA_", uppercase 'S' sorts
            /// ahead of lowercase 'b' and 'r'.
            /// </summary>
            public static string _04_M_USA_SAmerica {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_USA_SAmerica"); }
            }
            public static string _04_M_USA_brazil {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_USA_brazil"); }
            }
            public static string _04_M_USA_russia {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_USA_russia"); }
            }
            /// <summary>
            /// play opens the lowercase "04_M_" terms. play comes before played because a prefix
            /// sorts first, and for the same reason win is followed by winx2 and then won.
            /// </summary>
            public static string _04_M_play {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_play"); }
            }
            public static string _04_M_played {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_played"); }
            }
            public static string _04_M_win {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_win"); }
            }
            public static string _04_M_winx2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_winx2"); }
            }
            public static string _04_M_won {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_M_won"); }
            }
            public static string _04_TM_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_Back"); }
            }
            /// <summary>
            /// The term "04_TM_CPU PLAYER" has a space, which becomes the underscore between CPU
            /// and PLAYER in the name. The key literal keeps the space.
            /// </summary>
            public static string _04_TM_CPU_PLAYER {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_CPU PLAYER"); }
            }
            public static string _04_TM_Difficulty {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_Difficulty"); }
            }
            public static string _04_TM_Nation {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_Nation"); }
            }
            public static string _04_TM_OK {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_OK"); }
            }
            public static string _04_TM_SelectCountry {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_SelectCountry"); }
            }
            /// <summary>
            /// Lowercase 'v' puts vs last among the "04_TM_" terms, after SelectCountry.
            /// </summary>
            public static string _04_TM_vs {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_TM_vs"); }
            }
            /// <summary>
            /// The five "04_difficulty_" properties run easy, hard, impossible, normal, veryhard,
            /// which is alphabetical order. Code that lists them in declaration order gets that
            /// sequence, so any ordering by level has to come from the caller. The group follows
            /// "04_TM_" because 'd' exceeds 'T'.
            /// </summary>
            public static string _04_difficulty_easy {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_difficulty_easy"); }
            }
            public static string _04_difficulty_hard {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_difficulty_hard"); }
            }
            public static string _04_difficulty_impossible {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_difficulty_impossible"); }
            }
            public static string _04_difficulty_normal {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_difficulty_normal"); }
            }
            public static string _04_difficulty_veryhard {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/04_difficulty_veryhard"); }
            }
            /// <summary>
            /// _05_TM_Nation reads "05_TM_Nation", with no '#'. Its name shares the "_05_TM_"
            /// prefix with the goaltext, opttext and plytext properties at the top, whose keys do
            /// carry '#', so only the literal shows which form a key has. It is also distinct from
            /// _04_TM_Nation and _09_TM_Nation.
            /// </summary>
            public static string _05_TM_Nation {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/05_TM_Nation"); }
            }
            public static string _05_TM_Objectives {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/05_TM_Objectives"); }
            }
            public static string _05_TM_Special {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/05_TM_Special"); }
            }
            public static string _05_TM_UnlockAchievers {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/05_TM_UnlockAchievers"); }
            }
            public static string _06_TM_Button_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/06_TM_Button_Back"); }
            }
            /// <summary>
            /// Button_Back and SelectSuperweapon are the only two "06_" terms. 'B' sorts before
            /// 'S', so Button_Back comes first.
            /// </summary>
            public static string _06_TM_SelectSuperweapon {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/06_TM_SelectSuperweapon"); }
            }
            public static string _07_TM_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/07_TM_Back"); }
            }
            /// <summary>
            /// The "07_TM_" group holds Back, EndAchieve, EndText and Youwin. EndAchieve precedes
            /// EndText because 'A' is below 'T'. _07_TM_Youwin and _10_TM_Youwin are different
            /// keys.
            /// </summary>
            public static string _07_TM_EndAchieve {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/07_TM_EndAchieve"); }
            }
            public static string _07_TM_EndText {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/07_TM_EndText"); }
            }
            public static string _07_TM_Youwin {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/07_TM_Youwin"); }
            }
            /// <summary>
            /// _08_Option_Disabled and _08_Option_Enabled are separate from _08_TM_On and
            /// _08_TM_Off. These pairs use different terms and can hold different texts.
            /// </summary>
            public static string _08_Option_Disabled {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Option_Disabled"); }
            }
            public static string _08_Option_Enabled {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Option_Enabled"); }
            }
            /// <summary>
            /// The five "08_Quality_" properties are ordered high, highest, low, lowest, medium:
            /// alphabetical, with each shorter word ahead of the longer one it begins.
            /// _08_TM_Quality and _08_TM_QualitySetting are two more terms, separate from these.
            /// </summary>
            public static string _08_Quality_high {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Quality_high"); }
            }
            public static string _08_Quality_highest {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Quality_highest"); }
            }
            public static string _08_Quality_low {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Quality_low"); }
            }
            public static string _08_Quality_lowest {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Quality_lowest"); }
            }
            public static string _08_Quality_medium {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_Quality_medium"); }
            }
            public static string _08_TM_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Back"); }
            }
            public static string _08_TM_Fullscreen {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Fullscreen"); }
            }
            public static string _08_TM_GamePaused {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_GamePaused"); }
            }
            public static string _08_TM_Lang {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Lang"); }
            }
            public static string _08_TM_Musicvolume {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Musicvolume"); }
            }
            /// <summary>
            /// No lies between Musicvolume and Off by first letter. Yes sits near the end among
            /// VSYNC and Zoom, so paired answers are not adjacent in this class.
            /// </summary>
            public static string _08_TM_No {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_No"); }
            }
            public static string _08_TM_Off {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Off"); }
            }
            public static string _08_TM_On {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_On"); }
            }
            public static string _08_TM_Options {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Options"); }
            }
            public static string _08_TM_Quality {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Quality"); }
            }
            public static string _08_TM_QualitySetting {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_QualitySetting"); }
            }
            public static string _08_TM_Quit {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Quit"); }
            }
            public static string _08_TM_Restart {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Restart"); }
            }
            public static string _08_TM_ScreenResolution {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_ScreenResolution"); }
            }
            public static string _08_TM_SfxVolume {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_SfxVolume"); }
            }
            /// <summary>
            /// The name copies the capitals of its term exactly, as every name here copies its
            /// term's letter case. Trace: VSYNC reads "Tabellenblatt1/08_TM_VSYNC".
            /// </summary>
            public static string _08_TM_VSYNC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_VSYNC"); }
            }
            public static string _08_TM_Yes {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Yes"); }
            }
            public static string _08_TM_Zoom {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Zoom"); }
            }
            /// <summary>
            /// quitgame and sure follow Zoom because they start in lowercase. _08_TM_quitgame and
            /// _08_TM_Quit are distinct terms despite the shared letters.
            /// </summary>
            public static string _08_TM_quitgame {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_quitgame"); }
            }
            public static string _08_TM_sure {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_sure"); }
            }
            /// <summary>
            /// The twenty "09_TD_" terms are numbered 0 to 19 without padding, so ordinal order
            /// runs 0, 1, 10 to 19, then 2 to 9. Nothing in this class maps a number to a property.
            /// For index 12 the key is "Tabellenblatt1/09_TD_12", reached through _09_TD_12, and
            /// code holding the number must choose that property itself.
            /// </summary>
            public static string _09_TD_0 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_0"); }
            }
            public static string _09_TD_1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_1"); }
            }
            public static string _09_TD_10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_10"); }
            }
            public static string _09_TD_11 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_11"); }
            }
            public static string _09_TD_12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_12"); }
            }
            public static string _09_TD_13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_13"); }
            }
            public static string _09_TD_14 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_14"); }
            }
            public static string _09_TD_15 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_15"); }
            }
            public static string _09_TD_16 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_16"); }
            }
            public static string _09_TD_17 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_17"); }
            }
            public static string _09_TD_18 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_18"); }
            }
            public static string _09_TD_19 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_19"); }
            }
            /// <summary>
            /// Comparing "09_TD_19" with "09_TD_2", the first difference is '1' against '2', so 19
            /// comes first regardless of length.
            /// </summary>
            public static string _09_TD_2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_2"); }
            }
            public static string _09_TD_3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_3"); }
            }
            public static string _09_TD_4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_4"); }
            }
            public static string _09_TD_5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_5"); }
            }
            public static string _09_TD_6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_6"); }
            }
            public static string _09_TD_7 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_7"); }
            }
            public static string _09_TD_8 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_8"); }
            }
            /// <summary>
            /// _09_TD_9 closes the group even though the highest number, 19, appears earlier.
            /// </summary>
            public static string _09_TD_9 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TD_9"); }
            }
            /// <summary>
            /// The "09_TM_" terms sit between the TD and TN groups because, after "09_T", the
            /// letters D, M and N compare in that order. recon comes last in this group for being
            /// lowercase.
            /// </summary>
            public static string _09_TM_Back {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Back"); }
            }
            public static string _09_TM_Efficiency {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Efficiency"); }
            }
            public static string _09_TM_Missile {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Missile"); }
            }
            public static string _09_TM_Nation {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Nation"); }
            }
            public static string _09_TM_Research {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Research"); }
            }
            public static string _09_TM_Techtree {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_Techtree"); }
            }
            public static string _09_TM_recon {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TM_recon"); }
            }
            /// <summary>
            /// The "09_TN_" group mirrors "09_TD_": the same twenty numbers, 0 to 19, in the same
            /// ordinal order. For each _09_TD_n above there is an _09_TN_n with the same n, but
            /// each property reads only its own key.
            /// </summary>
            public static string _09_TN_0 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_0"); }
            }
            public static string _09_TN_1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_1"); }
            }
            public static string _09_TN_10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_10"); }
            }
            public static string _09_TN_11 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_11"); }
            }
            public static string _09_TN_12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_12"); }
            }
            public static string _09_TN_13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_13"); }
            }
            public static string _09_TN_14 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_14"); }
            }
            public static string _09_TN_15 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_15"); }
            }
            public static string _09_TN_16 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_16"); }
            }
            public static string _09_TN_17 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_17"); }
            }
            public static string _09_TN_18 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_18"); }
            }
            public static string _09_TN_19 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_19"); }
            }
            public static string _09_TN_2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_2"); }
            }
            public static string _09_TN_3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_3"); }
            }
            public static string _09_TN_4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_4"); }
            }
            public static string _09_TN_5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_5"); }
            }
            public static string _09_TN_6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_6"); }
            }
            public static string _09_TN_7 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_7"); }
            }
            public static string _09_TN_8 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_8"); }
            }
            public static string _09_TN_9 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/09_TN_9"); }
            }
            /// <summary>
            /// The "10_TM_" group holds eleven terms, Casualties through Youwin. Destroyed precedes
            /// Destruction because 'o' is below 'u', and MessageTop precedes Million because 'e' is
            /// below 'i'.
            /// </summary>
            public static string _10_TM_Casualties {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Casualties"); }
            }
            public static string _10_TM_Destroyed {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Destroyed"); }
            }
            public static string _10_TM_Destruction {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Destruction"); }
            }
            public static string _10_TM_Megatons {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Megatons"); }
            }
            public static string _10_TM_MessageTop {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_MessageTop"); }
            }
            public static string _10_TM_Million {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Million"); }
            }
            public static string _10_TM_Nations {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Nations"); }
            }
            public static string _10_TM_Quit {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Quit"); }
            }
            public static string _10_TM_Superpower {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Superpower"); }
            }
            public static string _10_TM_Time {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Time"); }
            }
            public static string _10_TM_Youwin {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_TM_Youwin"); }
            }
            /// <summary>
            /// After "10_", youLose has no "TM_" and starts in lowercase, so it sorts after every
            /// "10_TM_" term, including _10_TM_Youwin.
            /// </summary>
            public static string _10_youLose {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/10_youLose"); }
            }
            /// <summary>
            /// _11_TM_UnlockMessage is the only "11_" term in the class.
            /// </summary>
            public static string _11_TM_UnlockMessage {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/11_TM_UnlockMessage"); }
            }
            /// <summary>
            /// _12_tactical and _15_tactical share the text after the number but are two terms that
            /// resolve independently.
            /// </summary>
            public static string _12_tactical {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/12_tactical"); }
            }
            /// <summary>
            /// AleMes_rocket precedes the Alert_ terms because, after "14_Ale", uppercase 'M'
            /// (0x4D) is below lowercase 'r' (0x72).
            /// </summary>
            public static string _14_AleMes_rocket {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_AleMes_rocket"); }
            }
            public static string _14_Alert_FirstStrike {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_FirstStrike"); }
            }
            public static string _14_Alert_SuperResearch {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_SuperResearch"); }
            }
            public static string _14_Alert_city {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_city"); }
            }
            /// <summary>
            /// Alert_city is a prefix of Alert_cityHit, so it comes first. The same holds for
            /// Alert_research and Alert_researchComplete.
            /// </summary>
            public static string _14_Alert_cityHit {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_cityHit"); }
            }
            public static string _14_Alert_debuild {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_debuild"); }
            }
            public static string _14_Alert_information {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_information"); }
            }
            public static string _14_Alert_research {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_research"); }
            }
            public static string _14_Alert_researchComplete {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_researchComplete"); }
            }
            public static string _14_Alert_superweapon {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_superweapon"); }
            }
            public static string _14_Alert_warning {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Alert_warning"); }
            }
            /// <summary>
            /// Annihilation follows all the Alert_ terms: at the second letter, 'l' precedes 'n'.
            /// </summary>
            public static string _14_Annihilation {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_Annihilation"); }
            }
            /// <summary>
            /// FS_lowArsenal, GiveUp, SW_ReadyBuild and SW_unresearched start with uppercase
            /// letters and come before the lowercase "14_" terms. Between the SW_ pair, 'R' is
            /// below 'u'.
            /// </summary>
            public static string _14_FS_lowArsenal {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_FS_lowArsenal"); }
            }
            public static string _14_GiveUp {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_GiveUp"); }
            }
            public static string _14_SW_ReadyBuild {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_SW_ReadyBuild"); }
            }
            public static string _14_SW_unresearched {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_SW_unresearched"); }
            }
            /// <summary>
            /// The lowercase "14_" terms are building, cooldown, locked, ready and researching.
            /// _14_researching is distinct from _14_Alert_research, _02_TM_Research and
            /// _09_TM_Research.
            /// </summary>
            public static string _14_building {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_building"); }
            }
            public static string _14_cooldown {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_cooldown"); }
            }
            public static string _14_locked {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_locked"); }
            }
            public static string _14_ready {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_ready"); }
            }
            public static string _14_researching {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/14_researching"); }
            }
            /// <summary>
            /// The "15_Title_" terms are numbered 0 to 25, giving twenty-six properties. They are
            /// unpadded and follow ordinal order: 0, 1, 10 to 19, 2, 20 to 25, 3 to 9.
            /// </summary>
            public static string _15_Title_0 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_0"); }
            }
            public static string _15_Title_1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_1"); }
            }
            public static string _15_Title_10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_10"); }
            }
            public static string _15_Title_11 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_11"); }
            }
            public static string _15_Title_12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_12"); }
            }
            public static string _15_Title_13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_13"); }
            }
            public static string _15_Title_14 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_14"); }
            }
            public static string _15_Title_15 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_15"); }
            }
            public static string _15_Title_16 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_16"); }
            }
            public static string _15_Title_17 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_17"); }
            }
            public static string _15_Title_18 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_18"); }
            }
            public static string _15_Title_19 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_19"); }
            }
            public static string _15_Title_2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_2"); }
            }
            /// <summary>
            /// _15_Title_20 follows _15_Title_2 because "2" is a prefix of "20".
            /// </summary>
            public static string _15_Title_20 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_20"); }
            }
            public static string _15_Title_21 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_21"); }
            }
            public static string _15_Title_22 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_22"); }
            }
            public static string _15_Title_23 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_23"); }
            }
            public static string _15_Title_24 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_24"); }
            }
            public static string _15_Title_25 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_25"); }
            }
            public static string _15_Title_3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_3"); }
            }
            public static string _15_Title_4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_4"); }
            }
            public static string _15_Title_5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_5"); }
            }
            public static string _15_Title_6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_6"); }
            }
            public static string _15_Title_7 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_7"); }
            }
            public static string _15_Title_8 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_8"); }
            }
            public static string _15_Title_9 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Title_9"); }
            }
            /// <summary>
            /// The "15_Tutorial_" terms use the same numbers 0 to 25 as the titles, plus three
            /// variants with an extra suffix after 1, 2 and 5. _15_Title_n and _15_Tutorial_n are
            /// always separate keys.
            /// </summary>
            public static string _15_Tutorial_0 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_0"); }
            }
            public static string _15_Tutorial_1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_1"); }
            }
            public static string _15_Tutorial_10 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_10"); }
            }
            public static string _15_Tutorial_11 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_11"); }
            }
            public static string _15_Tutorial_12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_12"); }
            }
            public static string _15_Tutorial_13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_13"); }
            }
            public static string _15_Tutorial_14 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_14"); }
            }
            public static string _15_Tutorial_15 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_15"); }
            }
            public static string _15_Tutorial_16 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_16"); }
            }
            public static string _15_Tutorial_17 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_17"); }
            }
            public static string _15_Tutorial_18 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_18"); }
            }
            public static string _15_Tutorial_19 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_19"); }
            }
            /// <summary>
            /// This suffixed variant of step 1 sorts after _15_Tutorial_19: after "15_Tutorial_1",
            /// the next characters are '_' (0x5F) and '9' (0x39), and the lower code goes first. It
            /// is its own term, and this class never falls back from it to _15_Tutorial_1.
            /// </summary>
            public static string _15_Tutorial_1_steam {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_1_steam"); }
            }
            public static string _15_Tutorial_2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_2"); }
            }
            public static string _15_Tutorial_20 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_20"); }
            }
            public static string _15_Tutorial_21 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_21"); }
            }
            public static string _15_Tutorial_22 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_22"); }
            }
            public static string _15_Tutorial_23 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_23"); }
            }
            public static string _15_Tutorial_24 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_24"); }
            }
            public static string _15_Tutorial_25 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_25"); }
            }
            /// <summary>
            /// The suffixed variant of step 2 comes after _15_Tutorial_25 by the same comparison of
            /// '_' with the digits.
            /// </summary>
            public static string _15_Tutorial_2_steam {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_2_steam"); }
            }
            public static string _15_Tutorial_3 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_3"); }
            }
            public static string _15_Tutorial_4 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_4"); }
            }
            public static string _15_Tutorial_5 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_5"); }
            }
            /// <summary>
            /// The suffixed variant of step 5 follows _15_Tutorial_5 directly, because no Tutorial
            /// number from 50 upward exists to sort between them.
            /// </summary>
            public static string _15_Tutorial_5_steam {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_5_steam"); }
            }
            public static string _15_Tutorial_6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_6"); }
            }
            public static string _15_Tutorial_7 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_7"); }
            }
            public static string _15_Tutorial_8 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_8"); }
            }
            public static string _15_Tutorial_9 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_Tutorial_9"); }
            }
            /// <summary>
            /// _15_tactical follows the Tutorial terms because lowercase 't' is above uppercase
            /// 'T'.
            /// </summary>
            public static string _15_tactical {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/15_tactical"); }
            }
            /// <summary>
            /// _16_chooseWeapon is the last term starting with a digit.
            /// </summary>
            public static string _16_chooseWeapon {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/16_chooseWeapon"); }
            }
            /// <summary>
            /// FLASH_SELECTION_SET starts with a letter, so the name equals the term and needs no
            /// added underscore. From here on, each property name matches the text after the slash,
            /// except where the term has a hyphen.
            /// </summary>
            public static string FLASH_SELECTION_SET {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FLASH_SELECTION_SET"); }
            }
            /// <summary>
            /// The "FS_" terms are numbered 00 to 52, each as a _DESC and _NAME pair, 106
            /// properties in all. Two-digit padding keeps ordinal order equal to numeric order, and
            /// DESC precedes NAME because 'D' is below 'N'.
            /// </summary>
            public static string FS_00_WIN_TWICE_USA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_00_WIN_TWICE_USA_DESC"); }
            }
            public static string FS_00_WIN_TWICE_USA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_00_WIN_TWICE_USA_NAME"); }
            }
            /// <summary>
            /// Trace: FS_01_OCCUPY_SA_AS_USA_DESC sends
            /// "Tabellenblatt1/FS_01_OCCUPY_SA_AS_USA_DESC"; name and key suffix match character
            /// for character.
            /// </summary>
            public static string FS_01_OCCUPY_SA_AS_USA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_01_OCCUPY_SA_AS_USA_DESC"); }
            }
            public static string FS_01_OCCUPY_SA_AS_USA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_01_OCCUPY_SA_AS_USA_NAME"); }
            }
            public static string FS_02_WIN_TWICE_EUROPE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_02_WIN_TWICE_EUROPE_DESC"); }
            }
            public static string FS_02_WIN_TWICE_EUROPE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_02_WIN_TWICE_EUROPE_NAME"); }
            }
            public static string FS_03_OCCUPY_A_AS_EUROPE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_03_OCCUPY_A_AS_EUROPE_DESC"); }
            }
            public static string FS_03_OCCUPY_A_AS_EUROPE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_03_OCCUPY_A_AS_EUROPE_NAME"); }
            }
            public static string FS_04_WIN_TWICE_NK_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_04_WIN_TWICE_NK_DESC"); }
            }
            public static string FS_04_WIN_TWICE_NK_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_04_WIN_TWICE_NK_NAME"); }
            }
            public static string FS_05_OCCUPY_OCEANIA_NK_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_05_OCCUPY_OCEANIA_NK_DESC"); }
            }
            public static string FS_05_OCCUPY_OCEANIA_NK_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_05_OCCUPY_OCEANIA_NK_NAME"); }
            }
            public static string FS_06_WIN_TWICE_RUSSIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_06_WIN_TWICE_RUSSIA_DESC"); }
            }
            public static string FS_06_WIN_TWICE_RUSSIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_06_WIN_TWICE_RUSSIA_NAME"); }
            }
            public static string FS_07_WIN_TWICE_INDIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_07_WIN_TWICE_INDIA_DESC"); }
            }
            public static string FS_07_WIN_TWICE_INDIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_07_WIN_TWICE_INDIA_NAME"); }
            }
            public static string FS_08_UNLOCK_ALL_SW_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_08_UNLOCK_ALL_SW_DESC"); }
            }
            public static string FS_08_UNLOCK_ALL_SW_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_08_UNLOCK_ALL_SW_NAME"); }
            }
            public static string FS_09_WIN_AS_ALL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_09_WIN_AS_ALL_DESC"); }
            }
            public static string FS_09_WIN_AS_ALL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_09_WIN_AS_ALL_NAME"); }
            }
            public static string FS_10_WIN_AGAINST_8_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_10_WIN_AGAINST_8_DESC"); }
            }
            public static string FS_10_WIN_AGAINST_8_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_10_WIN_AGAINST_8_NAME"); }
            }
            public static string FS_11_WIN_AGAINST_9_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_11_WIN_AGAINST_9_DESC"); }
            }
            public static string FS_11_WIN_AGAINST_9_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_11_WIN_AGAINST_9_NAME"); }
            }
            public static string FS_12_WIN_AGAINST_10_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_12_WIN_AGAINST_10_DESC"); }
            }
            public static string FS_12_WIN_AGAINST_10_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_12_WIN_AGAINST_10_NAME"); }
            }
            public static string FS_13_DCIPHER_END_MSG_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_13_DCIPHER_END_MSG_DESC"); }
            }
            public static string FS_13_DCIPHER_END_MSG_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_13_DCIPHER_END_MSG_NAME"); }
            }
            public static string FS_14_PLAYED_MORE_THAN_10_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_14_PLAYED_MORE_THAN_10_DESC"); }
            }
            public static string FS_14_PLAYED_MORE_THAN_10_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_14_PLAYED_MORE_THAN_10_NAME"); }
            }
            public static string FS_15_PLAYED_MORE_THAN_20_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_15_PLAYED_MORE_THAN_20_DESC"); }
            }
            public static string FS_15_PLAYED_MORE_THAN_20_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_15_PLAYED_MORE_THAN_20_NAME"); }
            }
            public static string FS_16_PLAYED_MORE_THAN_50_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_16_PLAYED_MORE_THAN_50_DESC"); }
            }
            public static string FS_16_PLAYED_MORE_THAN_50_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_16_PLAYED_MORE_THAN_50_NAME"); }
            }
            public static string FS_17_WORLD_PEACE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_17_WORLD_PEACE_DESC"); }
            }
            public static string FS_17_WORLD_PEACE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_17_WORLD_PEACE_NAME"); }
            }
            /// <summary>
            /// From FS_18 to FS_39, the numbers pair up as a PLAY_AS term followed by a win term
            /// for the same name, for example 18 and 19, or 20 and 21.
            /// </summary>
            public static string FS_18_PLAY_AS_USA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_18_PLAY_AS_USA_DESC"); }
            }
            public static string FS_18_PLAY_AS_USA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_18_PLAY_AS_USA_NAME"); }
            }
            public static string FS_19_WIN_AS_USA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_19_WIN_AS_USA_DESC"); }
            }
            public static string FS_19_WIN_AS_USA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_19_WIN_AS_USA_NAME"); }
            }
            public static string FS_20_PLAY_AS_EUROPE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_20_PLAY_AS_EUROPE_DESC"); }
            }
            public static string FS_20_PLAY_AS_EUROPE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_20_PLAY_AS_EUROPE_NAME"); }
            }
            public static string FS_21_WIN_AS_EUROPE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_21_WIN_AS_EUROPE_DESC"); }
            }
            public static string FS_21_WIN_AS_EUROPE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_21_WIN_AS_EUROPE_NAME"); }
            }
            public static string FS_22_PLAY_AS_NK_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_22_PLAY_AS_NK_DESC"); }
            }
            public static string FS_22_PLAY_AS_NK_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_22_PLAY_AS_NK_NAME"); }
            }
            public static string FS_23_WIN_AS_NK_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_23_WIN_AS_NK_DESC"); }
            }
            public static string FS_23_WIN_AS_NK_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_23_WIN_AS_NK_NAME"); }
            }
            public static string FS_24_PLAY_AS_RUSSIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_24_PLAY_AS_RUSSIA_DESC"); }
            }
            public static string FS_24_PLAY_AS_RUSSIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_24_PLAY_AS_RUSSIA_NAME"); }
            }
            public static string FS_25_WIN_AS_RUSSIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_25_WIN_AS_RUSSIA_DESC"); }
            }
            public static string FS_25_WIN_AS_RUSSIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_25_WIN_AS_RUSSIA_NAME"); }
            }
            public static string FS_26_PLAY_AS_INDIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_26_PLAY_AS_INDIA_DESC"); }
            }
            public static string FS_26_PLAY_AS_INDIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_26_PLAY_AS_INDIA_NAME"); }
            }
            public static string FS_27_WIN_AS_INDIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_27_WIN_AS_INDIA_DESC"); }
            }
            public static string FS_27_WIN_AS_INDIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_27_WIN_AS_INDIA_NAME"); }
            }
            public static string FS_28_PLAY_AS_ISRAEL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_28_PLAY_AS_ISRAEL_DESC"); }
            }
            public static string FS_28_PLAY_AS_ISRAEL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_28_PLAY_AS_ISRAEL_NAME"); }
            }
            public static string FS_29_WIN_AS_ISRAEL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_29_WIN_AS_ISRAEL_DESC"); }
            }
            public static string FS_29_WIN_AS_ISRAEL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_29_WIN_AS_ISRAEL_NAME"); }
            }
            public static string FS_30_PLAY_AS_CHINA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_30_PLAY_AS_CHINA_DESC"); }
            }
            public static string FS_30_PLAY_AS_CHINA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_30_PLAY_AS_CHINA_NAME"); }
            }
            public static string FS_31_WIN_AS_CHINA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_31_WIN_AS_CHINA_DESC"); }
            }
            public static string FS_31_WIN_AS_CHINA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_31_WIN_AS_CHINA_NAME"); }
            }
            public static string FS_32_PLAY_AS_IRAN_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_32_PLAY_AS_IRAN_DESC"); }
            }
            public static string FS_32_PLAY_AS_IRAN_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_32_PLAY_AS_IRAN_NAME"); }
            }
            /// <summary>
            /// FS_33 uses WIN_WITH where the neighbouring win terms use WIN_AS. Because every key
            /// is a fixed literal, a key built from the usual pattern would not match this term.
            /// </summary>
            public static string FS_33_WIN_WITH_IRAN_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_33_WIN_WITH_IRAN_DESC"); }
            }
            public static string FS_33_WIN_WITH_IRAN_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_33_WIN_WITH_IRAN_NAME"); }
            }
            public static string FS_34_PLAY_AS_BRAZIL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_34_PLAY_AS_BRAZIL_DESC"); }
            }
            public static string FS_34_PLAY_AS_BRAZIL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_34_PLAY_AS_BRAZIL_NAME"); }
            }
            public static string FS_35_WIN_AS_BRAZIL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_35_WIN_AS_BRAZIL_DESC"); }
            }
            public static string FS_35_WIN_AS_BRAZIL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_35_WIN_AS_BRAZIL_NAME"); }
            }
            public static string FS_36_PLAY_AS_SA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_36_PLAY_AS_SA_DESC"); }
            }
            public static string FS_36_PLAY_AS_SA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_36_PLAY_AS_SA_NAME"); }
            }
            public static string FS_37_WIN_AS_SA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_37_WIN_AS_SA_DESC"); }
            }
            public static string FS_37_WIN_AS_SA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_37_WIN_AS_SA_NAME"); }
            }
            public static string FS_38_PLAY_AS_AUSTRALIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_38_PLAY_AS_AUSTRALIA_DESC"); }
            }
            public static string FS_38_PLAY_AS_AUSTRALIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_38_PLAY_AS_AUSTRALIA_NAME"); }
            }
            public static string FS_39_WIN_AS_AUSTRALIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_39_WIN_AS_AUSTRALIA_DESC"); }
            }
            public static string FS_39_WIN_AS_AUSTRALIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_39_WIN_AS_AUSTRALIA_NAME"); }
            }
            /// <summary>
            /// FS_40 to FS_52 are all HARDCORE pairs, thirteen numbers in all, ending with
            /// FS_52_HARDCORE_ALL.
            /// </summary>
            public static string FS_40_HARDCORE_USA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_40_HARDCORE_USA_DESC"); }
            }
            public static string FS_40_HARDCORE_USA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_40_HARDCORE_USA_NAME"); }
            }
            public static string FS_41_HARDCORE_EUROPE_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_41_HARDCORE_EUROPE_DESC"); }
            }
            public static string FS_41_HARDCORE_EUROPE_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_41_HARDCORE_EUROPE_NAME"); }
            }
            public static string FS_42_HARDCORE_NK_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_42_HARDCORE_NK_DESC"); }
            }
            public static string FS_42_HARDCORE_NK_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_42_HARDCORE_NK_NAME"); }
            }
            public static string FS_43_HARDCORE_RUSSIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_43_HARDCORE_RUSSIA_DESC"); }
            }
            public static string FS_43_HARDCORE_RUSSIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_43_HARDCORE_RUSSIA_NAME"); }
            }
            public static string FS_44_HARDCORE_INDIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_44_HARDCORE_INDIA_DESC"); }
            }
            public static string FS_44_HARDCORE_INDIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_44_HARDCORE_INDIA_NAME"); }
            }
            public static string FS_45_HARDCORE_ISRAEL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_45_HARDCORE_ISRAEL_DESC"); }
            }
            public static string FS_45_HARDCORE_ISRAEL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_45_HARDCORE_ISRAEL_NAME"); }
            }
            public static string FS_46_HARDCORE_CHINA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_46_HARDCORE_CHINA_DESC"); }
            }
            public static string FS_46_HARDCORE_CHINA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_46_HARDCORE_CHINA_NAME"); }
            }
            public static string FS_47_HARDCORE_IRAN_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_47_HARDCORE_IRAN_DESC"); }
            }
            public static string FS_47_HARDCORE_IRAN_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_47_HARDCORE_IRAN_NAME"); }
            }
            public static string FS_48_HARDCORE_BRAZIL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_48_HARDCORE_BRAZIL_DESC"); }
            }
            public static string FS_48_HARDCORE_BRAZIL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_48_HARDCORE_BRAZIL_NAME"); }
            }
            public static string FS_49_HARDCORE_SA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_49_HARDCORE_SA_DESC"); }
            }
            public static string FS_49_HARDCORE_SA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_49_HARDCORE_SA_NAME"); }
            }
            public static string FS_50_HARDCORE_AUSTRALIA_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_50_HARDCORE_AUSTRALIA_DESC"); }
            }
            public static string FS_50_HARDCORE_AUSTRALIA_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_50_HARDCORE_AUSTRALIA_NAME"); }
            }
            /// <summary>
            /// FS_51 spells this name with "CH", while the lowercase term further down is
            /// "kazakhstan". The two are unrelated keys, and neither property reads the other.
            /// </summary>
            public static string FS_51_HARDCORE_KASACHSTAN_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_51_HARDCORE_KASACHSTAN_DESC"); }
            }
            public static string FS_51_HARDCORE_KASACHSTAN_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_51_HARDCORE_KASACHSTAN_NAME"); }
            }
            public static string FS_52_HARDCORE_ALL_DESC {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_52_HARDCORE_ALL_DESC"); }
            }
            public static string FS_52_HARDCORE_ALL_NAME {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/FS_52_HARDCORE_ALL_NAME"); }
            }
            /// <summary>
            /// The ten "LANG_" terms are de, en, es, fr, pl, pt, ru, tr, zh-Hans and zh-Hant,
            /// listed in ordinal order.
            /// </summary>
            public static string LANG_de {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_de"); }
            }
            public static string LANG_en {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_en"); }
            }
            public static string LANG_es {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_es"); }
            }
            public static string LANG_fr {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_fr"); }
            }
            public static string LANG_pl {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_pl"); }
            }
            public static string LANG_pt {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_pt"); }
            }
            public static string LANG_ru {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_ru"); }
            }
            public static string LANG_tr {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_tr"); }
            }
            /// <summary>
            /// A hyphen cannot appear in a C# identifier, so the name turns "LANG_zh-Hans" into
            /// LANG_zh_Hans while the key keeps the hyphen. Writing "LANG_zh_Hans" in the literal
            /// would name another term.
            /// </summary>
            public static string LANG_zh_Hans {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_zh-Hans"); }
            }
            /// <summary>
            /// zh-Hans comes before zh-Hant because, at the last character, 's' (0x73) is below 't'
            /// (0x74).
            /// </summary>
            public static string LANG_zh_Hant {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/LANG_zh-Hant"); }
            }
            /// <summary>
            /// The "MC_" terms start with two API error texts, Duplicate and Generic, then two
            /// buttons, form labels and hints, and single terms from Gift to Title. API sorts
            /// before Button because 'A' is below 'B'.
            /// </summary>
            public static string MC_API_Error_Duplicate {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_API_Error_Duplicate"); }
            }
            public static string MC_API_Error_Generic {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_API_Error_Generic"); }
            }
            public static string MC_Button_Cancel {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Button_Cancel"); }
            }
            public static string MC_Button_Close {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Button_Close"); }
            }
            /// <summary>
            /// FirstName, LastName and Mail each have a label term and a separate "Hint_" term. The
            /// Hint_ terms sit between the labels because 'H' falls between 'F' and 'L'.
            /// </summary>
            public static string MC_Form_FirstName {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_FirstName"); }
            }
            public static string MC_Form_Hint_FirstName {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_Hint_FirstName"); }
            }
            public static string MC_Form_Hint_LastName {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_Hint_LastName"); }
            }
            public static string MC_Form_Hint_Mail {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_Hint_Mail"); }
            }
            public static string MC_Form_LastName {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_LastName"); }
            }
            public static string MC_Form_Mail {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Form_Mail"); }
            }
            /// <summary>
            /// Gift, No_Inet, Server_Request, Subtitle, Text and Title close the MC_ group.
            /// Subtitle precedes Text and Title because 'S' is below 'T', and Text precedes Title
            /// because 'e' is below 'i'.
            /// </summary>
            public static string MC_Gift {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Gift"); }
            }
            public static string MC_No_Inet {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_No_Inet"); }
            }
            public static string MC_Server_Request {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Server_Request"); }
            }
            public static string MC_Subtitle {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Subtitle"); }
            }
            public static string MC_Text {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Text"); }
            }
            public static string MC_Title {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/MC_Title"); }
            }
            /// <summary>
            /// The "NAP_Alert_" terms come in Line1/Line2 pairs: BetrayedLine, Request_CancelLine,
            /// Request_FailureLine, Request_SuccessLine and UserBetrayalLine, ten properties in
            /// all. Each line is its own key, so showing both lines takes two reads.
            /// </summary>
            public static string NAP_Alert_BetrayedLine1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_BetrayedLine1"); }
            }
            public static string NAP_Alert_BetrayedLine2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_BetrayedLine2"); }
            }
            public static string NAP_Alert_Request_CancelLine1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_CancelLine1"); }
            }
            public static string NAP_Alert_Request_CancelLine2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_CancelLine2"); }
            }
            public static string NAP_Alert_Request_FailureLine1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_FailureLine1"); }
            }
            public static string NAP_Alert_Request_FailureLine2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_FailureLine2"); }
            }
            public static string NAP_Alert_Request_SuccessLine1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_SuccessLine1"); }
            }
            public static string NAP_Alert_Request_SuccessLine2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_Request_SuccessLine2"); }
            }
            public static string NAP_Alert_UserBetrayalLine1 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_UserBetrayalLine1"); }
            }
            public static string NAP_Alert_UserBetrayalLine2 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Alert_UserBetrayalLine2"); }
            }
            /// <summary>
            /// NAP_Btn_Abort precedes NAP_HUD_Btn_Enter because 'B' is below 'H'. The lowercase
            /// leave_pact, negotiate and ongoing_talks follow after them.
            /// </summary>
            public static string NAP_Btn_Abort {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_Btn_Abort"); }
            }
            public static string NAP_HUD_Btn_Enter {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_HUD_Btn_Enter"); }
            }
            public static string NAP_leave_pact {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_leave_pact"); }
            }
            public static string NAP_negotiate {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_negotiate"); }
            }
            public static string NAP_ongoing_talks {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/NAP_ongoing_talks"); }
            }
            /// <summary>
            /// TM_GREAT_AND_FREE is the last term starting with an uppercase letter. Every property
            /// after it reads a term starting in lowercase.
            /// </summary>
            public static string TM_GREAT_AND_FREE {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/TM_GREAT_AND_FREE"); }
            }
            /// <summary>
            /// arsenalthrower_description is the first lowercase term. Each of the twelve name
            /// pairs ending in _description and _short lists _description first because 'd' is
            /// below 's'.
            /// </summary>
            public static string arsenalthrower_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/arsenalthrower_description"); }
            }
            public static string arsenalthrower_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/arsenalthrower_short"); }
            }
            /// <summary>
            /// The lowercase terms mix different kinds of names purely by ordinal order, such as
            /// australia, availableIn, bejing, so neighbouring properties are not related by
            /// position.
            /// </summary>
            public static string australia {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/australia"); }
            }
            public static string availableIn {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/availableIn"); }
            }
            /// <summary>
            /// The literal matches the term's spelling exactly. Editing only the literal would
            /// point the getter at another term, and editing only the property name would leave the
            /// lookup unchanged.
            /// </summary>
            public static string bejing {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/bejing"); }
            }
            public static string bengaluru {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/bengaluru"); }
            }
            public static string bogota {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/bogota"); }
            }
            /// <summary>
            /// brasil, FS_34_PLAY_AS_BRAZIL_NAME and _04_M_USA_brazil are three separate terms with
            /// three spellings, and none of them reads another.
            /// </summary>
            public static string brasil {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/brasil"); }
            }
            public static string buenosaires {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/buenosaires"); }
            }
            public static string cairo {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/cairo"); }
            }
            public static string chennai {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/chennai"); }
            }
            public static string chicago {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/chicago"); }
            }
            public static string china {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/china"); }
            }
            public static string cobalt_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/cobalt_description"); }
            }
            public static string cobalt_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/cobalt_short"); }
            }
            public static string delhi {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/delhi"); }
            }
            public static string dhaka {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/dhaka"); }
            }
            public static string dirtyrocket_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/dirtyrocket_description"); }
            }
            public static string dirtyrocket_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/dirtyrocket_short"); }
            }
            /// <summary>
            /// emailError and nameError further down are separate terms. Each property reads only
            /// its own text.
            /// </summary>
            public static string emailError {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/emailError"); }
            }
            public static string emp_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/emp_description"); }
            }
            public static string emp_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/emp_short"); }
            }
            /// <summary>
            /// firstStrike12 and v13_firststrike13 differ in the case of 'S' as well as in number.
            /// _02_TM_FirstStrike and _14_Alert_FirstStrike are two more terms, distinct from
            /// these.
            /// </summary>
            public static string firstStrike12 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/firstStrike12"); }
            }
            public static string guangzhou {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/guangzhou"); }
            }
            /// <summary>
            /// hardcore and v13_Hardcore are separate keys, as is FS_52_HARDCORE_ALL_NAME. The
            /// letter case and the prefix both belong to the term.
            /// </summary>
            public static string hardcore {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/hardcore"); }
            }
            public static string helpDevelopment {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/helpDevelopment"); }
            }
            public static string hypersonic_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/hypersonic_description"); }
            }
            public static string hypersonic_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/hypersonic_short"); }
            }
            public static string indiapakistan {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/indiapakistan"); }
            }
            public static string infiltrators_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/infiltrators_description"); }
            }
            public static string infiltrators_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/infiltrators_short"); }
            }
            public static string iran {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/iran"); }
            }
            public static string irondome_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/irondome_description"); }
            }
            public static string irondome_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/irondome_short"); }
            }
            public static string israel {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/israel"); }
            }
            public static string istanbul {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/istanbul"); }
            }
            public static string jakarta {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/jakarta"); }
            }
            public static string johannesburg {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/johannesburg"); }
            }
            public static string karachi {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/karachi"); }
            }
            /// <summary>
            /// kazakhstan sorts between karachi and kinshasa: "kar" is below "kaz", and "kaz" is
            /// below "ki".
            /// </summary>
            public static string kazakhstan {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/kazakhstan"); }
            }
            public static string kinshasa {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/kinshasa"); }
            }
            public static string kolkata {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/kolkata"); }
            }
            public static string lagos {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/lagos"); }
            }
            public static string lima {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/lima"); }
            }
            /// <summary>
            /// loc_chinese_simpl, loc_chinese_startup and loc_chinese_trad follow ordinal order,
            /// since "si" is below "st", which is below "t". loc_ sorts before london because 'c'
            /// is below 'n'.
            /// </summary>
            public static string loc_chinese_simpl {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/loc_chinese_simpl"); }
            }
            public static string loc_chinese_startup {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/loc_chinese_startup"); }
            }
            public static string loc_chinese_trad {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/loc_chinese_trad"); }
            }
            public static string london {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/london"); }
            }
            public static string losangeles {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/losangeles"); }
            }
            public static string manila {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/manila"); }
            }
            public static string mexicocity {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/mexicocity"); }
            }
            public static string moskva {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/moskva"); }
            }
            public static string mumbai {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/mumbai"); }
            }
            public static string nagoya {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/nagoya"); }
            }
            public static string nameError {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/nameError"); }
            }
            /// <summary>
            /// newSuperpower precedes newyork because 'S' (0x53) is below 'y' (0x79). It is also
            /// distinct from _10_TM_Superpower.
            /// </summary>
            public static string newSuperpower {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/newSuperpower"); }
            }
            public static string newyork {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/newyork"); }
            }
            public static string northkorea {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/northkorea"); }
            }
            public static string nowPlay {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/nowPlay"); }
            }
            public static string osaka {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/osaka"); }
            }
            public static string paris {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/paris"); }
            }
            public static string pyongyang {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/pyongyang"); }
            }
            public static string riodejanero {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/riodejanero"); }
            }
            public static string russia {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/russia"); }
            }
            public static string saopaulo {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/saopaulo"); }
            }
            public static string satellite_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/satellite_description"); }
            }
            public static string satellite_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/satellite_short"); }
            }
            public static string seoul {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/seoul"); }
            }
            public static string shanghai {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/shanghai"); }
            }
            /// <summary>
            /// shentzen follows shanghai because, after "sh", 'e' is above 'a'. The literal keeps
            /// this spelling exactly.
            /// </summary>
            public static string shentzen {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/shentzen"); }
            }
            public static string silorocket_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/silorocket_description"); }
            }
            public static string silorocket_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/silorocket_short"); }
            }
            public static string southafrica {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/southafrica"); }
            }
            public static string stealthbomber_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/stealthbomber_description"); }
            }
            public static string stealthbomber_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/stealthbomber_short"); }
            }
            public static string sydney {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/sydney"); }
            }
            public static string taipeh {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/taipeh"); }
            }
            public static string tehran {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/tehran"); }
            }
            public static string telaviv {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/telaviv"); }
            }
            public static string tianjin {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/tianjin"); }
            }
            public static string tokyo {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/tokyo"); }
            }
            public static string trident_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/trident_description"); }
            }
            public static string trident_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/trident_short"); }
            }
            public static string tsar_description {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/tsar_description"); }
            }
            public static string tsar_short {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/tsar_short"); }
            }
            /// <summary>
            /// unknown is an ordinary term like the others, and this property reads it only when
            /// called.
            /// </summary>
            public static string unknown {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/unknown"); }
            }
            public static string usa {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/usa"); }
            }
            /// <summary>
            /// Within the "v13_" terms, those starting with a digit (04_HC_win, 04_HC_won) come
            /// first, then uppercase, then lowercase. The prefix is part of the key, so
            /// v13_04_HC_win and _04_M_win resolve independently.
            /// </summary>
            public static string v13_04_HC_win {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_04_HC_win"); }
            }
            public static string v13_04_HC_won {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_04_HC_won"); }
            }
            public static string v13_Hardcore {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_Hardcore"); }
            }
            public static string v13_Marketing_SW6 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_Marketing_SW6"); }
            }
            public static string v13_ShowReplay {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_ShowReplay"); }
            }
            /// <summary>
            /// ToggleReplayOff precedes ToggleReplayOn because, after the 'O', 'f' (0x66) is below
            /// 'n' (0x6E).
            /// </summary>
            public static string v13_ToggleReplayOff {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_ToggleReplayOff"); }
            }
            public static string v13_ToggleReplayOn {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_ToggleReplayOn"); }
            }
            public static string v13_firststrike13 {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_firststrike13"); }
            }
            public static string v13_iTunes_China_Update {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/v13_iTunes_China_Update"); }
            }
            /// <summary>
            /// westerneurope is the last term in ordinal order. A new term that compares above it
            /// would go after this property to keep the class sorted, though the order has no
            /// effect on lookups.
            /// </summary>
            public static string westerneurope {
                get { return LocalizationManager.GetTranslation("Tabellenblatt1/westerneurope"); }
            }
        }
    }
}
