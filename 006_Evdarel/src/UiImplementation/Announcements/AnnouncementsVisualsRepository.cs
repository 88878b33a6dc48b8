/*
 * Designer-edited asset holding each announcement's visual setup, a few icons and two buffer
 * windows, read by the installer and the announcers. The readonly structs below it are the
 * payloads handed to IAnnouncer<T>.PostAnnouncement. Each AnnouncementData supplies the color id,
 * sound, priority and major flag that Announcer turns into presentation data. Changing an entry
 * therefore changes which queue its announcement goes to and where it sits in that queue.
 */
using Evdarel.Localization;
using Evdarel.Rockets;
using UnityEngine;

namespace Evdarel.UiImplementation.Announcements
{
    /// <summary>
    /// Stores visual data of all game announcements.
    /// </summary>
    [CreateAssetMenu(menuName = "FS/Announcements visuals",
        fileName = "AnnouncementsVisualsRepository")]
    public sealed class AnnouncementsVisualsRepository : ScriptableObject
    {
        [SerializeField]
        private AnnouncementData _cityDestroyed;
        [SerializeField]
        private AnnouncementData _researchCompleted;
        [SerializeField]
        private AnnouncementData _superweaponResearchStarted;
        [SerializeField]
        private AnnouncementData _imminentImpact;
        [SerializeField]
        private AnnouncementData _firstStrike;
        [SerializeField]
        private AnnouncementData _superpowerSurrender;
        [SerializeField]
        private AnnouncementData _superpowerDestruction;
        [SerializeField]
        private AnnouncementData _arsenalReduction;
        [SerializeField]
        private AnnouncementData _superpowerUnlock;

        /// <summary>
        /// Icons for announcements whose picture does not come from a superpower or research
        /// lookup; CityDestroyedAnnouncementReporter and ImminentImpactAnnouncer read the first
        /// two.
        /// </summary>
        [SerializeField]
        private Sprite _cityDestroyedIcon;
        [SerializeField]
        private Sprite _imminentImpactIcon;
        [SerializeField]
        private Sprite _firstStrikeIcon;
        [SerializeField]
        private Sprite _arsenalReductionIcon;

        /// <summary>
        /// Seconds during which BufferedAnnouncer drops further city-destroyed or imminent-impact
        /// posts after the first; a value of zero or less lets every post through.
        /// </summary>
        [SerializeField]
        private float _cityDestroyedBufferTime;
        [SerializeField]
        private float _imminentImpactBufferTime;

        public AnnouncementData CityDestroyed => _cityDestroyed;
        public AnnouncementData ResearchCompleted => _researchCompleted;
        public AnnouncementData SuperweaponResearchStarted => _superweaponResearchStarted;
        public AnnouncementData ImminentImpact => _imminentImpact;
        public AnnouncementData FirstStrike => _firstStrike;
        public AnnouncementData SuperpowerSurrender => _superpowerSurrender;
        public AnnouncementData SuperpowerDestruction => _superpowerDestruction;
        public AnnouncementData ArsenalReduction => _arsenalReduction;
        public AnnouncementData SuperpowerUnlock => _superpowerUnlock;

        public Sprite CityDestroyedIcon => _cityDestroyedIcon;
        public Sprite ImminentImpactIcon => _imminentImpactIcon;
        public Sprite FirstStrikeIcon => _firstStrikeIcon;
        public Sprite ArsenalReductionIcon => _arsenalReductionIcon;

        public float CityDestroyedBufferTime => _cityDestroyedBufferTime;
        public float ImminentImpactBufferTime => _imminentImpactBufferTime;
    }

    public readonly struct SuperpowerAnnouncementData
    {
        /// <summary>
        /// Id passed to ISuperpowersReader.GetById by SuperpowerAnnouncer to get the superpower's
        /// name and icon.
        /// </summary>
        public readonly int SuperpowerId;

        public SuperpowerAnnouncementData(int superpowerId)
        {
            SuperpowerId = superpowerId;
        }
    }

    public readonly struct SuperweaponResearchAnnouncementData
    {
        /// <summary>
        /// Pairs the researched weapon type with the id of the superpower doing the research.
        /// </summary>
        public readonly WeaponType WeaponType;
        public readonly int SuperpowerId;

        public SuperweaponResearchAnnouncementData(WeaponType weaponType, int superpowerId)
        {
            WeaponType = weaponType;
            SuperpowerId = superpowerId;
        }
    }

    public readonly struct ResearchAnnouncementData
    {
        /// <summary>
        /// Research key that ResearchAnnouncer both localizes for the message and looks up in
        /// ResearchIconsMapping for the icon, so the same string serves both lookups.
        /// </summary>
        public readonly string Research;

        public ResearchAnnouncementData(string research)
        {
            Research = research;
        }
    }

    public readonly struct DiplomacyAnnouncementData
    {
        /// <summary>
        /// Outcome of the talks; DiplomacyAnnouncer throws ArgumentOutOfRangeException for any
        /// value other than Failed, Completed or Cancelled.
        /// </summary>
        public readonly Evdarel.Diplomacy.TalksResult TalksResult;
        public readonly int ParticipantId;

        public DiplomacyAnnouncementData(Evdarel.Diplomacy.TalksResult talksResult, int participantId)
        {
            TalksResult = talksResult;
            ParticipantId = participantId;
        }
    }
}
