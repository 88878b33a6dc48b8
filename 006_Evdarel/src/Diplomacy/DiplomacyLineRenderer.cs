/*
 * Draws each treaty on the globe as pooled line renderers in the treaty colour, one line joining
 * every pair of member capitals. The lines are kept per treaty so that RemoveTreaty can return
 * them to the pool.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Storage;
using Evdarel.Countries;
using Evdarel.VisualEffects.GlobeEffects;
using UnityEngine;
using Zenject;

namespace Evdarel.Diplomacy
{
	[JetBrains.Annotations.UsedImplicitly]
	public sealed class DiplomacyLineRenderer
	{
		public DiplomacyLineRenderer(MonoMemoryPool<LineRenderer> linesPool, 
			IGlobeLineRenderer globeLineRenderer, IEntitiesStorage<ICountry> countriesStorage)
		{
			_linesPool = linesPool.AssertNotNull();
			_globeLineRenderer = globeLineRenderer.AssertNotNull();
			_countriesStorage = countriesStorage.AssertNotNull();

			_treatyLines = new Dictionary<ITreaty, LineRenderer[]>();
		}
		
		/// <summary>
		/// Draws one line per unordered pair of powers, so 4 powers give 4*3/2 = 6 lines. Drawing a
		/// treaty that is already drawn throws, because Dictionary.Add rejects duplicate keys.
		/// </summary>
		public void DrawTreaty(ITreaty treaty, Color treatyColor)
		{
			var powers = treaty.ParticipatingPowers;

			var lines = new LineRenderer[powers.Count * (powers.Count - 1) / 2];
			var index = 0;

			_treatyLines.Add(treaty, lines);

			for (var i = 0; i < powers.Count; i++)
			{
				for (var j = i + 1; j < powers.Count; j++)
				{
					var newLine = _linesPool.Spawn();
					// Unity returns copies of the gradient and of its keys, so the edited keys are
					// written back to the gradient and the gradient back to the line. Each key
					// keeps its time and only takes the treaty colour.
					Gradient lineGradient = newLine.colorGradient;
					GradientColorKey[] lineColorKeys = lineGradient.colorKeys;
					
					for(int l = 0; l < newLine.colorGradient.colorKeys.Length; l++)
						lineColorKeys[l] = new GradientColorKey(treatyColor, lineColorKeys[l].time);
					
					lineGradient.colorKeys = lineColorKeys;
					newLine.colorGradient = lineGradient;
					
					var capitalOneId = powers[i].StaticData.CapitalCountry;
					var capitalTwoId = powers[j].StaticData.CapitalCountry;
					// Capitals are matched to countries in the country storage by graph id.
					var capitalOne = _countriesStorage.FirstOrDefault(c => c.GraphId == capitalOneId);
					var capitalTwo = _countriesStorage.FirstOrDefault(c => c.GraphId == capitalTwoId);

					_globeLineRenderer.DrawLine(newLine, capitalOne.Position, capitalTwo.Position);

					lines[index++] = newLine;
				}
			}
		}

		/// <summary>
		/// Despawns the treaty's lines back to the pool and forgets the treaty. Treaties that were
		/// never drawn are ignored.
		/// </summary>
		public void RemoveTreaty(ITreaty treaty)
		{
			if (_treatyLines.TryGetValue(treaty, out var treatyLines))
			{
				for (int i = 0; i < treatyLines.Length; i++)
				{
					_linesPool.Despawn(treatyLines[i]);
				}

				_treatyLines.Remove(treaty);
			}
		}

		private readonly MonoMemoryPool<LineRenderer> _linesPool;
		private readonly IGlobeLineRenderer _globeLineRenderer;
		private readonly IEntitiesStorage<ICountry> _countriesStorage;
		private readonly Dictionary<ITreaty, LineRenderer[]> _treatyLines;
	}
}
