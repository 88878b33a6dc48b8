/*
 * Holds string constants for data tables in one static class. The top-level constants give the
 * table names, and each nested class matches one of those constants by name and splits its strings
 * into Headers and Instances. Callers reach a value by qualified path, such as
 * Tables.Bots.Headers.ACTIONS_PER_MINUTE. Every member is const, so there is no state and no
 * initialization order; the values are fixed at compile time and embedded in the code that uses
 * them, which also lets them serve as switch case labels and attribute arguments.
 */
using System;

namespace Ralvevik.DataManagement.Generated
{
	
	/// <summary>
	/// Static, so it can't be instantiated; the nested static classes only group constants and add
	/// a level to the access path.
	/// </summary>
	public static class Tables
	{
		/// <summary>
		/// Twenty-one of the 33 table names start with a space, as this one does; the space is part
		/// of the value, so " Construction" and "Construction" are two different strings, and an
		/// equality check against the value without the space will not match.
		/// </summary>
		public const string CONSTRUCTION = " Construction";
		public const string SUPERPOWERS = " Superpowers";
		public const string NATIONS = " Nations";
		public const string BOTS = " Bots";
		public const string INPUT = " Input";
		public const string ABILITIES = " Abilities";
		public const string GAME_SETTINGS = " Game Settings";
		public const string DIPLOMACY = " Diplomacy";
		/// <summary>
		/// From here the values carry no leading space; the list mixes both forms, with spaced
		/// names again from IRBMCHILDREN to SOLAR_LASER, so the value has to be read before a new
		/// entry copies the style of its neighbours.
		/// </summary>
		public const string INITIAL_VALUES = "InitialValues";
		public const string MIGRATION_OTHERS = "MigrationOthers";
		public const string ADS = "Ads";
		public const string ROCKETS = "Rockets";
		public const string RESEARCH = "Research";
		public const string OFFENDERS = "Offenders";
		public const string DEFENDERS = "Defenders";
		public const string EFFECTS = "Effects";
		public const string VARIABLES = "Variables";
		/// <summary>
		/// The matching nested class is spelled Irbmchildren, while the value " IRBMChildren" keeps
		/// its own capitals; the class name and the value can't be derived from each other.
		/// </summary>
		public const string IRBMCHILDREN = " IRBMChildren";
		/// <summary>
		/// Same identifier as Offenders.Instances.COBALT_BOMB and
		/// Superweapons.Instances.COBALT_BOMB, but those hold "CobaltBomb" with no leading space;
		/// TSAR, DIRTY_BOMB, STEALTH_BOMBER and INFILTRATORS differ from their Offenders and
		/// Superweapons counterparts in the same way.
		/// </summary>
		public const string COBALT_BOMB = " CobaltBomb";
		public const string SEMEY_LAUNCHER = " SemeyLauncher";
		public const string INFILTRATORS = " Infiltrators";
		public const string STEALTH_BOMBER = " StealthBomber";
		public const string TSAR = " Tsar";
		public const string DIRTY_BOMB = " DirtyBomb";
		public const string HYPERSONIC = " Hypersonic";
		public const string IRON_DOME = " IronDome";
		public const string KALI_STORM = " KaliStorm";
		public const string DAMASCUS_BURNER = " DamascusBurner";
		public const string TRIDENT = " Trident";
		public const string SOLAR_LASER = " SolarLaser";
		/// <summary>
		/// TUTORIAL and the two names after it have no leading space;
		/// Tutorial.Instances.SUPERWEAPONS also holds "Superweapons", the same string as
		/// SUPERWEAPONS here, under a different path.
		/// </summary>
		public const string TUTORIAL = "Tutorial";
		public const string SUPERWEAPONS = "Superweapons";
		public const string MIGRATIONS = "Migrations";
		
		/// <summary>
		/// The nested classes appear in alphabetical order, unlike the constants above; C# is
		/// case-sensitive, so the class Abilities and the constant ABILITIES can both live in
		/// Tables.
		/// </summary>
		public static class Abilities
		{
			public static class Headers
			{
				/// <summary>
				/// A header value can't be derived from its constant name: SCAN_TIME gives "Scan
				/// Time" here, while BUILD_TIME gives "Build Time" in some tables and "BuildTime"
				/// in others.
				/// </summary>
				public const string SCAN_TIME = "Scan Time";
				public const string SCAN_COOLDOWN = "Scan Cooldown";
				public const string FIRST_STRIKE_SPREAD_DEGREES = "First Strike Spread Degrees";
				public const string FIRST_STRIKE_COOLDOWN = "First Strike Cooldown";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Equals Tables.ABILITIES, leading space included; 24 of the tables list only
				/// their own name as their single instance this way, so both paths give the same
				/// string.
				/// </summary>
				public const string ABILITIES = " Abilities";
			}
		}
		
		public static class Ads
		{
			public static class Headers
			{
				public const string BONUS_RESEARCH_COUNT = "BonusResearchCount";
			}
			
			public static class Instances
			{
				/// <summary>
				/// No leading space, matching Tables.ADS; Ads has one header and one instance.
				/// </summary>
				public const string ADS = "Ads";
			}
		}
		
		public static class Bots
		{
			public static class Headers
			{
				/// <summary>
				/// Bots has the most headers of any table, 17, all written as spaced words.
				/// </summary>
				public const string ACTIONS_PER_MINUTE = "Actions Per Minute";
				public const string HARDCORE_ACTIONS_PER_MINUTE = "Hardcore Actions Per Minute";
				public const string PERCEPTIONS_PER_MINUTE = "Perceptions Per Minute";
				public const string RATIO_DESTRUCTION_CAUSING_SURRENDER = "Ratio Destruction Causing Surrender";
				public const string RATIO_STRENGTH_OF_LEADER_CAUSING_SURRENDER = "Ratio Strength Of Leader Causing Surrender";
				public const string RATIO_SIZE_REDUCTION_CAUSING_SURRENDER = "Ratio Size Reduction Causing Surrender";
				public const string EARLY_GAME_LENGTH = "Early Game Length";
				public const string EARLY_AND_MID_GAME_LENGTH = "Early And Mid Game Length";
				public const string MIN_AGGRESSIVE_FIRST_STRIKE_ROCKETS = "Min Aggressive First Strike Rockets";
				public const string MIN_DEFENSIVE_FIRST_STRIKE_ROCKETS = "Min Defensive First Strike Rockets";
				public const string COMMON_SENSE_MIN_NATIONS = "Common Sense Min Nations";
				public const string LATE_GAME_MIN_NATIONS = "Late Game Min Nations";
				public const string COMMON_SENSE_MIN_RESEARCH_RATIO = "Common Sense Min Research Ratio";
				public const string COMMON_SENSE_MIN_ROCKETS_RATIO = "Common Sense Min Rockets Ratio";
				public const string LATE_GAME_MIN_ROCKETS_RATIO = "Late Game Min Rockets Ratio";
				public const string PACT_ATTACK_INCENTIVE = "Pact Attack Incentive";
				public const string PACT_ATTACK_TIMEOUT = "Pact Attack Timeout";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Same string as Tables.BOTS, including the leading space.
				/// </summary>
				public const string BOTS = " Bots";
			}
		}
		
		public static class CobaltBomb
		{
			public static class Headers
			{
				public const string COBALT_DURATION = "Cobalt Duration";
				/// <summary>
				/// Spaced "Build Time" here, as in DirtyBomb, Hypersonic, Infiltrators, IronDome,
				/// SemeyLauncher, StealthBomber and Tsar; DamascusBurner, KaliStorm, SolarLaser,
				/// Trident and Rockets use "BuildTime" under the same constant name.
				/// </summary>
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				public const string COBALT_BOMB = " CobaltBomb";
			}
		}
		
		public static class Construction
		{
			public static class Headers
			{
				public const string DECONSTRUCTION_TIME = "Deconstruction Time";
			}
			
			public static class Instances
			{
				public const string CONSTRUCTION = " Construction";
			}
		}
		
		public static class DamascusBurner
		{
			public static class Headers
			{
				/// <summary>
				/// Joined-word form; each nested Headers class declares its own BUILD_TIME, so the
				/// qualified path alone picks which spelling is used, and
				/// Tables.DamascusBurner.Headers.BUILD_TIME is "BuildTime" while
				/// Tables.CobaltBomb.Headers.BUILD_TIME is "Build Time".
				/// </summary>
				public const string BUILD_TIME = "BuildTime";
				public const string SPLIT_PROGRESS = "SplitProgress";
				public const string CHILDREN_COUNT = "ChildrenCount";
				public const string CHILD_ANGLE_VARIATION = "ChildAngleVariation";
				public const string INITIAL_BURNING_DURATION = "InitialBurningDuration";
				public const string CONSEQUENT_BURNING_DURATION = "ConsequentBurningDuration";
				public const string EXPLOSIONS_TO_DESTROY_NATION = "ExplosionsToDestroyNation";
				public const string CHILD_TRAVEL_TIME_VARIATION = "ChildTravelTimeVariation";
			}
			
			public static class Instances
			{
				/// <summary>
				/// The table value is " DamascusBurner", but the Offenders and Superweapons
				/// instance for this weapon is "Damascus".
				/// </summary>
				public const string DAMASCUS_BURNER = " DamascusBurner";
			}
		}
		
		public static class Defenders
		{
			public static class Headers
			{
				public const string DEFENSE_RANGE = "DefenseRange";
				public const string REACTION_TIME = "ReactionTime";
				public const string ROCKET_DAMAGE = "RocketDamage";
				/// <summary>
				/// Same "Trajectory" string as Offenders.Headers.TRAJECTORY.
				/// </summary>
				public const string TRAJECTORY = "Trajectory";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Same value as CRUISE in Offenders, Rockets and Variables; the string alone
				/// doesn't tell which table it belongs to, so it needs its table to be unambiguous.
				/// </summary>
				public const string CRUISE = "Cruise";
				/// <summary>
				/// Joined words plus an underscore suffix; Rockets lists this instance too, while
				/// Offenders does not.
				/// </summary>
				public const string IRON_DOME_CHILD = "IronDome_CHILD";
			}
		}
		
		public static class Diplomacy
		{
			public static class Headers
			{
				public const string MAX_TREATY_MEMBERS = "MaxTreatyMembers";
				public const string TALKS_DURATION = "TalksDuration";
				public const string MAX_NATION_DIFFERENCE = "MaxNationDifference";
			}
			
			public static class Instances
			{
				public const string DIPLOMACY = " Diplomacy";
			}
		}
		
		public static class DirtyBomb
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				public const string DIRTY_BOMB = " DirtyBomb";
			}
		}
		
		public static class Effects
		{
			public static class Headers
			{
				/// <summary>
				/// Effects adds "Key" and reuses "Type" and "Value", the same strings as
				/// Variables.Headers TYPE and VALUE.
				/// </summary>
				public const string KEY = "Key";
				public const string TYPE = "Type";
				public const string VALUE = "Value";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Identifiers start with an underscore because C# names can't begin with a digit;
				/// the value itself has no underscore prefix, so _09_TN_0 holds "09_TN_0".
				/// </summary>
				public const string _09_TN_0 = "09_TN_0";
				public const string _09_TN_1 = "09_TN_1";
				public const string _09_TN_2 = "09_TN_2";
				public const string _09_TN_3 = "09_TN_3";
				public const string _09_TN_4 = "09_TN_4";
				public const string _09_TN_5 = "09_TN_5";
				public const string _09_TN_6 = "09_TN_6";
				public const string _09_TN_7 = "09_TN_7";
				public const string _09_TN_8 = "09_TN_8";
				public const string _09_TN_9 = "09_TN_9";
				public const string _09_TN_10 = "09_TN_10";
				public const string _09_TN_11 = "09_TN_11";
				public const string _09_TN_12 = "09_TN_12";
				public const string _09_TN_13 = "09_TN_13";
				public const string _09_TN_14 = "09_TN_14";
				public const string _09_TN_15 = "09_TN_15";
				public const string _09_TN_16 = "09_TN_16";
				public const string _09_TN_17 = "09_TN_17";
				public const string _09_TN_18 = "09_TN_18";
				public const string _09_TN_19 = "09_TN_19";
				/// <summary>
				/// Effects.Instances and Research.Instances list the same 22 values in the same
				/// order; Variables spells its entries "Superweapon_1" and "Superweapon_2",
				/// differing in case from these.
				/// </summary>
				public const string SUPERWEAPON_1 = "SUPERWEAPON_1";
				public const string SUPERWEAPON_2 = "SUPERWEAPON_2";
			}
		}
		
		public static class GameSettings
		{
			public static class Headers
			{
				public const string BASE_FAST_FORWARD = "Base Fast Forward";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Has both a leading and an inner space, " Game Settings", while the class name
				/// GameSettings has neither.
				/// </summary>
				public const string GAME_SETTINGS = " Game Settings";
			}
		}
		
		public static class Hypersonic
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				/// <summary>
				/// The table value is " Hypersonic", but the Offenders, Rockets and Superweapons
				/// instance is "HypersonicMissile".
				/// </summary>
				public const string HYPERSONIC = " Hypersonic";
			}
		}
		
		public static class Infiltrators
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
				public const string PODS_CONQUER_DELAY = "Pods Conquer Delay";
			}
			
			public static class Instances
			{
				public const string INFILTRATORS = " Infiltrators";
			}
		}
		
		public static class InitialValues
		{
			public static class Headers
			{
				public const string INITIAL_SUPERPOWERS = "InitialSuperpowers";
				public const string INITIAL_SUPERWEAPONS = "InitialSuperweapons";
				public const string MAIL_SUPERPOWERS = "MailSuperpowers";
				public const string MAIL_SUPERWEAPONS = "MailSuperweapons";
			}
			
			public static class Instances
			{
				public const string INITIAL_VALUES = "InitialValues";
			}
		}
		
		public static class Input
		{
			public static class Headers
			{
				public const string ATTACK_CONFIRM_TIME = "Attack Confirm Time";
				public const string FIRST_STRIKE_CONFIRM_TIME = "First Strike Confirm Time";
				public const string ATTACK_CONFIRM_DISTANCE = "Attack Confirm Distance";
			}
			
			public static class Instances
			{
				public const string INPUT = " Input";
			}
		}
		
		public static class Irbmchildren
		{
			public static class Headers
			{
				public const string COUNT = "Count";
				public const string TRIGGER_POINT = "Trigger Point";
				/// <summary>
				/// "Spread Degrees" is the same string as SemeyLauncher.Headers.SPREAD_DEGREES;
				/// Abilities has the longer "First Strike Spread Degrees".
				/// </summary>
				public const string SPREAD_DEGREES = "Spread Degrees";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Same string as Tables.IRBMCHILDREN, with the leading space and the value's own
				/// capitals.
				/// </summary>
				public const string IRBMCHILDREN = " IRBMChildren";
			}
		}
		
		public static class IronDome
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
				public const string DURATION = "Duration";
				public const string RADIUS = "Radius";
				/// <summary>
				/// IronDome mixes styles inside one table, spaced "Build Time" beside joined
				/// "ShotCooldown", so spelling is set per header, not per table.
				/// </summary>
				public const string SHOT_COOLDOWN = "ShotCooldown";
			}
			
			public static class Instances
			{
				public const string IRON_DOME = " IronDome";
			}
		}
		
		public static class KaliStorm
		{
			public static class Headers
			{
				public const string BUILD_TIME = "BuildTime";
				/// <summary>
				/// Same "Radius" and "Duration" strings as IronDome, reached through a different
				/// class path.
				/// </summary>
				public const string RADIUS = "Radius";
				public const string DURATION = "Duration";
			}
			
			public static class Instances
			{
				public const string KALI_STORM = " KaliStorm";
			}
		}
		
		public static class MigrationOthers
		{
			public static class Headers
			{
				/// <summary>
				/// Joined-word keys ending in "Key"; the Migrations headers use the same suffix.
				/// </summary>
				public const string WORLD_PEACE_KEY = "WorldPeaceKey";
				public const string WIN8_KEY = "Win8Key";
				public const string WIN9_KEY = "Win9Key";
				public const string WIN10_KEY = "Win10Key";
				public const string MAIL_SUBMISSION_KEY = "MailSubmissionKey";
			}
			
			public static class Instances
			{
				public const string MIGRATION_OTHERS = "MigrationOthers";
			}
		}
		
		public static class Migrations
		{
			public static class Headers
			{
				public const string PLAY_COUNT_KEY = "PlayCountKey";
				public const string WIN_COUNT_KEY = "WinCountKey";
				public const string HARDCORE_MODE_KEY = "HardcoreModeKey";
				public const string CONQUER_KEY = "ConquerKey";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Migrations instances are the only Instances values with no capital letters, so a
				/// case-sensitive comparison will not match "USA" to "usa".
				/// </summary>
				public const string USA = "usa";
				public const string BRASIL = "brasil";
				public const string WESTERNEUROPE = "westerneurope";
				public const string SOUTHAFRICA = "southafrica";
				public const string RUSSIA = "russia";
				public const string ISRAEL = "israel";
				public const string IRAN = "iran";
				public const string KAZAKHSTAN = "kazakhstan";
				public const string INDIAPAKISTAN = "indiapakistan";
				public const string CHINA = "china";
				public const string NORTHKOREA = "northkorea";
				public const string AUSTRALIA = "australia";
			}
		}
		
		public static class Nations
		{
			public static class Headers
			{
				public const string MAX_SILO_CAPACITY = "Max Silo Capacity";
				public const string CAPITAL_HITPOINTS_MULTIPLIER = "Capital Hitpoints Multiplier";
				public const string DESTROYED_HITPOINTS_PENALTY = "Destroyed Hitpoints Penalty";
				/// <summary>
				/// Nations mixes spaced headers with joined "ResearchDuration", so each header
				/// value has to be checked on its own.
				/// </summary>
				public const string RESEARCH_DURATION = "ResearchDuration";
			}
			
			public static class Instances
			{
				public const string NATIONS = " Nations";
			}
		}
		
		public static class Offenders
		{
			public static class Headers
			{
				public const string HIT_POINTS = "HitPoints";
				public const string MIN_GLOBE_RANGE = "MinGlobeRange";
				public const string IMPACT_RATIO = "ImpactRatio";
				public const string COUNTRY_DAMAGE = "CountryDamage";
				public const string DELIVERY_TIME = "DeliveryTime";
				public const string MAX_GLOBE_RANGE = "MaxGlobeRange";
				public const string EVADE_CHANCE = "EvadeChance";
				public const string TRAJECTORY = "Trajectory";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Offenders lists 18 instances: the 12 from Rockets except IronDome_CHILD, plus
				/// seven more, among them the "_CHILD" and "_DECOY" variants; here ICBM follows
				/// IRBM_CHILD, while in Rockets it comes before it.
				/// </summary>
				public const string CRUISE = "Cruise";
				public const string IRBM = "IRBM";
				public const string IRBM_CHILD = "IRBM_CHILD";
				public const string ICBM = "ICBM";
				public const string TSAR = "Tsar";
				public const string DIRTY_BOMB = "DirtyBomb";
				public const string COBALT_BOMB = "CobaltBomb";
				public const string STEALTH_BOMBER = "StealthBomber";
				public const string INFILTRATORS = "Infiltrators";
				public const string HYPERSONIC_MISSILE = "HypersonicMissile";
				public const string SEMEY_CHILD = "Semey_CHILD";
				public const string KALI_STORM = "KaliStorm";
				public const string DAMASCUS = "Damascus";
				public const string DAMASCUS_CHILD = "Damascus_CHILD";
				public const string TRIDENT = "Trident";
				public const string TRIDENT_CHILD = "Trident_CHILD";
				public const string TRIDENT_DECOY = "Trident_DECOY";
				public const string SOLAR_LASER = "SolarLaser";
			}
		}
		
		public static class Research
		{
			public static class Headers
			{
				public const string DESC = "Desc";
				public const string TREE = "Tree";
				public const string LEVEL = "Level";
				public const string BUTTON_ID = "ButtonId";
				public const string REQUIREMENT = "Requirement";
				/// <summary>
				/// Research says "Offense" where Superweapons says "Attack"; DEFENSE and PRODUCTION
				/// hold the same strings in both tables.
				/// </summary>
				public const string OFFENSE = "Offense";
				public const string DEFENSE = "Defense";
				public const string PRODUCTION = "Production";
			}
			
			public static class Instances
			{
				public const string _09_TN_0 = "09_TN_0";
				public const string _09_TN_1 = "09_TN_1";
				public const string _09_TN_2 = "09_TN_2";
				public const string _09_TN_3 = "09_TN_3";
				public const string _09_TN_4 = "09_TN_4";
				public const string _09_TN_5 = "09_TN_5";
				public const string _09_TN_6 = "09_TN_6";
				public const string _09_TN_7 = "09_TN_7";
				public const string _09_TN_8 = "09_TN_8";
				public const string _09_TN_9 = "09_TN_9";
				public const string _09_TN_10 = "09_TN_10";
				public const string _09_TN_11 = "09_TN_11";
				public const string _09_TN_12 = "09_TN_12";
				public const string _09_TN_13 = "09_TN_13";
				public const string _09_TN_14 = "09_TN_14";
				public const string _09_TN_15 = "09_TN_15";
				public const string _09_TN_16 = "09_TN_16";
				public const string _09_TN_17 = "09_TN_17";
				public const string _09_TN_18 = "09_TN_18";
				public const string _09_TN_19 = "09_TN_19";
				public const string SUPERWEAPON_1 = "SUPERWEAPON_1";
				public const string SUPERWEAPON_2 = "SUPERWEAPON_2";
			}
		}
		
		public static class Rockets
		{
			public static class Headers
			{
				public const string LOC_KEY = "LocKey";
				public const string COOLDOWN = "Cooldown";
				/// <summary>
				/// Joined "BuildTime", unlike the spaced "Build Time" of several weapon tables.
				/// </summary>
				public const string BUILD_TIME = "BuildTime";
			}
			
			public static class Instances
			{
				public const string CRUISE = "Cruise";
				public const string IRBM = "IRBM";
				public const string ICBM = "ICBM";
				public const string IRBM_CHILD = "IRBM_CHILD";
				public const string TSAR = "Tsar";
				public const string DIRTY_BOMB = "DirtyBomb";
				public const string COBALT_BOMB = "CobaltBomb";
				public const string STEALTH_BOMBER = "StealthBomber";
				public const string INFILTRATORS = "Infiltrators";
				public const string HYPERSONIC_MISSILE = "HypersonicMissile";
				public const string SEMEY_CHILD = "Semey_CHILD";
				public const string IRON_DOME_CHILD = "IronDome_CHILD";
			}
		}
		
		public static class SemeyLauncher
		{
			public static class Headers
			{
				public const string ROCKET_AMOUNT = "Rocket Amount";
				public const string PREPARE_TIME = "Prepare Time";
				public const string SHOOT_TIME = "Shoot Time";
				public const string SPREAD_DEGREES = "Spread Degrees";
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				/// <summary>
				/// The table value " SemeyLauncher" differs from the Superweapons instance
				/// "SemeyLauncher" by the leading space, and from the Offenders and Rockets
				/// instance "Semey_CHILD".
				/// </summary>
				public const string SEMEY_LAUNCHER = " SemeyLauncher";
			}
		}
		
		public static class SolarLaser
		{
			public static class Headers
			{
				public const string BUILD_TIME = "BuildTime";
				public const string SETUP_TIME = "SetupTime";
				public const string TICK_INTERVAL = "TickInterval";
				public const string ATTACK_LENGTH_DEGREES = "AttackLengthDegrees";
				public const string TARGET_ALTITUDE = "TargetAltitude";
				public const string DAMAGE = "Damage";
				public const string DAMAGE_RADIUS = "DamageRadius";
				public const string MOVE_SPEED = "MoveSpeed";
			}
			
			public static class Instances
			{
				public const string SOLAR_LASER = " SolarLaser";
			}
		}
		
		public static class StealthBomber
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				public const string STEALTH_BOMBER = " StealthBomber";
			}
		}
		
		public static class Superpowers
		{
			public static class Headers
			{
				public const string EXPANSION_TIME = "Expansion Time";
				public const string DEFAULT_ENEMY_SUPERPOWERS = "Default Enemy Superpowers";
				public const string MIN_ENEMIES_COUNT = "Min Enemies Count";
				public const string MAX_ENEMIES_COUNT = "Max Enemies Count";
				/// <summary>
				/// Superpowers mixes spaced headers with this joined "FirstStrikeMinRockets".
				/// </summary>
				public const string FIRST_STRIKE_MIN_ROCKETS = "FirstStrikeMinRockets";
				public const string MIN_ENEMIES_HARDCORE = "Min Enemies Hardcore";
			}
			
			public static class Instances
			{
				public const string SUPERPOWERS = " Superpowers";
			}
		}
		
		public static class Superweapons
		{
			public static class Headers
			{
				public const string ATTACK = "Attack";
				public const string DEFENSE = "Defense";
				public const string PRODUCTION = "Production";
			}
			
			public static class Instances
			{
				/// <summary>
				/// None of the 12 Superweapons instances has a leading space, so each differs from
				/// the top-level table constant for the same weapon, such as "Tsar" against "
				/// Tsar", and DAMASCUS and HYPERSONIC_MISSILE don't match their table names even
				/// once the space is ignored.
				/// </summary>
				public const string COBALT_BOMB = "CobaltBomb";
				public const string SEMEY_LAUNCHER = "SemeyLauncher";
				public const string DIRTY_BOMB = "DirtyBomb";
				public const string STEALTH_BOMBER = "StealthBomber";
				public const string TSAR = "Tsar";
				public const string HYPERSONIC_MISSILE = "HypersonicMissile";
				public const string DAMASCUS = "Damascus";
				public const string KALI_STORM = "KaliStorm";
				public const string IRON_DOME = "IronDome";
				public const string TRIDENT = "Trident";
				public const string SOLAR_LASER = "SolarLaser";
				public const string INFILTRATORS = "Infiltrators";
			}
		}
		
		public static class Trident
		{
			public static class Headers
			{
				public const string BUILD_TIME = "BuildTime";
				public const string FLIGHT_TIME = "FlightTime";
				public const string SETUP_TIME = "SetupTime";
				public const string MISSILES_RANGE = "MissilesRange";
				public const string ATTACKS_COUNT = "AttacksCount";
				public const string DECOYS_COUNT = "DecoysCount";
				public const string SHOOT_DELAY = "ShootDelay";
				public const string INITIAL_ALTITUDE = "InitialAltitude";
				public const string FINAL_ALTITUDE = "FinalAltitude";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Same string as Tables.TRIDENT; the Offenders instances "Trident_CHILD" and
				/// "Trident_DECOY" are separate values.
				/// </summary>
				public const string TRIDENT = " Trident";
			}
		}
		
		public static class Tsar
		{
			public static class Headers
			{
				public const string BUILD_TIME = "Build Time";
			}
			
			public static class Instances
			{
				public const string TSAR = " Tsar";
			}
		}
		
		public static class Tutorial
		{
			public static class Headers
			{
				/// <summary>
				/// Tutorial has a single header, "Next"; the 22 instances below are separate keys.
				/// </summary>
				public const string NEXT = "Next";
			}
			
			public static class Instances
			{
				public const string WELCOME = "Welcome";
				public const string CONTROLS1 = "Controls1";
				public const string CONTROLS2 = "Controls2";
				public const string BUILD = "Build";
				public const string ATTACK1 = "Attack1";
				public const string ATTACK2 = "Attack2";
				public const string TIME = "Time";
				public const string DEFEND1 = "Defend1";
				public const string DEFEND2 = "Defend2";
				public const string EXPAND1 = "Expand1";
				public const string EXPAND2 = "Expand2";
				public const string RESEARCH1 = "Research1";
				public const string RESEARCH2 = "Research2";
				/// <summary>
				/// Holds "Superweapons", the same string as Tables.SUPERWEAPONS, reached through
				/// the Tutorial path.
				/// </summary>
				public const string SUPERWEAPONS = "Superweapons";
				public const string CAPITAL_NATIONS = "CapitalNations";
				public const string DEBUILD = "Debuild";
				public const string FIRST_STRIKE1 = "FirstStrike1";
				public const string FIRST_STRIKE2 = "FirstStrike2";
				public const string ALLIANCES = "Alliances";
				public const string LOAD = "Load";
				public const string UNLOCKABLES = "Unlockables";
				public const string THANK_YOU = "ThankYou";
			}
		}
		
		public static class Variables
		{
			public static class Headers
			{
				public const string TYPE = "Type";
				public const string VALUE = "Value";
			}
			
			public static class Instances
			{
				/// <summary>
				/// Variables lists 17 instances; CRUISE, IRBM and ICBM repeat values found in
				/// Rockets and Offenders.
				/// </summary>
				public const string CRUISE = "Cruise";
				public const string SILO_CAPACITY = "SiloCapacity";
				public const string FOG_OF_WAR = "FogOfWar";
				public const string TACTICAL_HIGHLIGHT = "TacticalHighlight";
				public const string WARNINGS = "Warnings";
				public const string STATUS_COLORING = "StatusColoring";
				public const string TRAJECTORIES = "Trajectories";
				public const string MENU_TIMESCALE = "MenuTimescale";
				public const string CRUISE_BUILD_INCREMENT = "CruiseBuildIncrement";
				public const string AUTO_DEFEND = "AutoDefend";
				public const string IRBM = "IRBM";
				public const string ICBM = "ICBM";
				public const string EXPAND_MULTIPLIER = "ExpandMultiplier";
				public const string HITPOINTS_MULTIPLIER = "HitpointsMultiplier";
				public const string COOLDOWN_REDUCTION = "CooldownReduction";
				/// <summary>
				/// Mixed-case "Superweapon_1" here, against "SUPERWEAPON_1" in Effects and
				/// Research; same constant name, different string.
				/// </summary>
				public const string SUPERWEAPON_1 = "Superweapon_1";
				public const string SUPERWEAPON_2 = "Superweapon_2";
			}
		}
	}
}
