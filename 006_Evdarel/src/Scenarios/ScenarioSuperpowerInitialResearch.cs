/*
 * Serializable pairing of a research type with an integer level; the constructor sets only the
 * research, so the level starts at zero until assigned.
 */
using Evdarel.Research;
using UniRx;
using UnityEngine;

namespace Evdarel.Scenarios
{
	[System.Serializable]
	public sealed class ScenarioSuperpowerInitialResearch
	{
		#region Fields
        
		[SerializeField] private ResearchType _research;
		/// <summary>
		/// Plain settable value with no range check.
		/// </summary>
		[SerializeField] private int _level;
        #endregion
        #region Constructors

        public ScenarioSuperpowerInitialResearch(ResearchType research)
		{
			_research = research;
		}

		#endregion

		#region Properties

		public ResearchType Research => _research;
		public int Level { get => _level; set => _level = value;}

		#endregion
	}
}
