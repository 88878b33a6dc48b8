/*
 * Holds string constants naming upgrade and superweapon icons. Each value is the lowercase form of
 * its constant's name, e.g. UI_UPGRADE_SLOWER_TIME holds ui_upgrade_slower_time. The strings fit
 * lookups such as IconLibrary.GetIcon, which logs a warning and returns null for a name that no
 * loaded resource contains, so a mistyped constant fails quietly at runtime instead of at compile
 * time.
 */
namespace Evdarel.UITools.Generated
{
	/// <summary>
	/// The members are const, so their values are compiled into each call site. Callers in other
	/// assemblies keep the old string until they are rebuilt.
	/// </summary>
	public class Icon
	{
		/// <summary>
		/// Upgrade names group related tiers with a numeric suffix, e.g. the rocket capacity
		/// entries 3, 4 and 5.
		/// </summary>
		public const string UI_UPGRADE_AUTO_DEFENSE = ("ui_upgrade_auto_defense");
		public const string UI_UPGRADE_BLOCK_VISIBILITY_1 = ("ui_upgrade_block_visibility_1");
		public const string UI_UPGRADE_BLOCK_VISIBILITY_2 = ("ui_upgrade_block_visibility_2");
		public const string UI_UPGRADE_BUILD_PARALLEL = ("ui_upgrade_build_parallel");
		public const string UI_UPGRADE_EARTH_VISIBILITY = ("ui_upgrade_earth_visibility");
		public const string UI_UPGRADE_FASTER_BUILDING = ("ui_upgrade_faster_building");
		public const string UI_UPGRADE_FASTER_BUILDING_2 = ("ui_upgrade_faster_building_2");
		public const string UI_UPGRADE_LONGER_RANGE_1 = ("ui_upgrade_longer_range_1");
		public const string UI_UPGRADE_LONGER_RANGE_2 = ("ui_upgrade_longer_range_2");
		public const string UI_UPGRADE_MINUS_50_PERCENT = ("ui_upgrade_minus_50_percent");
		public const string UI_UPGRADE_MORE_HITPOINTS = ("ui_upgrade_more_hitpoints");
		public const string UI_UPGRADE_ROCKET_CAPACITY_3 = ("ui_upgrade_rocket_capacity_3");
		public const string UI_UPGRADE_ROCKET_CAPACITY_4 = ("ui_upgrade_rocket_capacity_4");
		public const string UI_UPGRADE_ROCKET_CAPACITY_5 = ("ui_upgrade_rocket_capacity_5");
		public const string UI_UPGRADE_ROCKET_VISIBILITY = ("ui_upgrade_rocket_visibility");
		public const string UI_UPGRADE_SLOWER_TIME = ("ui_upgrade_slower_time");
		public const string UI_UPGRADE_TRIPLE_ROCKET = ("ui_upgrade_triple_rocket");
		public const string UI_UPGRADE_VISIBLE_DETONATION_POINT = ("ui_upgrade_visible_detonation_point");
		public const string UI_UPGRADE_WARNING_SYSTEM = ("ui_upgrade_warning_system");
		public const string UI_UPGRADE_WHOLE_EARTH_VISIBILITY = ("ui_upgrade_whole_earth_visibility");
		/// <summary>
		/// Superweapon names embed a two-digit index from 01 to 12, so sorting them by string
		/// follows that index. A new entry needs the same zero padding to keep that order.
		/// </summary>
		public const string UI_SUPERWEAPON_01_TSAR = ("ui_superweapon_01_tsar");
		public const string UI_SUPERWEAPON_02_STEALTHBOMBER = ("ui_superweapon_02_stealthbomber");
		public const string UI_SUPERWEAPON_03_COBALT = ("ui_superweapon_03_cobalt");
		public const string UI_SUPERWEAPON_04_DOME = ("ui_superweapon_04_dome");
		public const string UI_SUPERWEAPON_05_INFILTRATOR = ("ui_superweapon_05_infiltrator");
		public const string UI_SUPERWEAPON_06_SOLARLASER = ("ui_superweapon_06_solarlaser");
		public const string UI_SUPERWEAPON_07_HYPERSONIC = ("ui_superweapon_07_hypersonic");
		public const string UI_SUPERWEAPON_08_KALI = ("ui_superweapon_08_kali");
		public const string UI_SUPERWEAPON_09_TRIDENT = ("ui_superweapon_09_trident");
		public const string UI_SUPERWEAPON_10_POISON = ("ui_superweapon_10_poison");
		public const string UI_SUPERWEAPON_11_DAMASCUS = ("ui_superweapon_11_damascus");
		public const string UI_SUPERWEAPON_12_POLYGON = ("ui_superweapon_12_polygon");
	}

}
