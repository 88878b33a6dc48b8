/*
 * Immutable snapshot of a superpower for selection screens: id, name, research levels, unlock
 * state, achievements and difficulty. It also carries access to the persisted progression data, so
 * that playability can be decided at the moment it is asked for.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Achievements;
using Evdarel.Data.PersistentData;
using Evdarel.Utilities;
using I2.Loc;

namespace Evdarel.Superpowers
{
	public readonly struct SuperpowerDisplayInfo
	{
		public readonly int                                          Id;
		public readonly string                                       Name;
		public readonly int[]                                        ResearchLevels;
		public readonly bool                                         IsUnlocked;
		public readonly System.Collections.Generic.IList<AchievementInfo> Achievements;
		public readonly LocalizedString                              Difficulty;
		public readonly bool                                         RequiresMail;

		/// <summary>
		/// A superpower that needs mail is playable only once the progression data records mail as
		/// submitted. The data is read again on every access, so the result follows later saves.
		/// </summary>
		public bool Playable => !RequiresMail || _dataAccess.Read().MailSubmitted;

		private readonly IPersistentDataAccess<PersistentProgressionData> _dataAccess;
		
		public SuperpowerDisplayInfo(int id, string name, int[] researchLevels, bool isUnlocked, System.Collections.Generic.IList<AchievementInfo> achievements, LocalizedString difficulty,
			bool requiresMail, IPersistentDataAccess<PersistentProgressionData> dataAccess)
		{
			Id             = id;
			Name           = name;
			ResearchLevels = researchLevels;
			IsUnlocked     = isUnlocked;
			Achievements   = achievements;
			Difficulty     = difficulty;
			_dataAccess    = dataAccess.AssertNotNull();
			RequiresMail   = requiresMail;
		}
	}
}
