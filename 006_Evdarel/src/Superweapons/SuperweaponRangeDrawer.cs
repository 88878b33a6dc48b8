/*
 * Wraps an IRangeDrawer so that only one superweapon range is shown at a time.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.BlindUtilities.Science;
using Evdarel.Rockets;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Superweapons
{
	[UsedImplicitly]
	public sealed class SuperweaponRangeDrawer : ISuperweaponRangeDrawer
	{
		private readonly IRangeDrawer _rangeDrawer;

		public SuperweaponRangeDrawer(IRangeDrawer rangeDrawer)
		{
			_rangeDrawer = rangeDrawer.AssertNotNull(nameof(rangeDrawer));
		}

		public void DrawRange(Vector3 origin, float radiansRange)
		{
			// A near-zero range returns early and leaves any earlier range drawn, rather than
			// clearing it.
			if (BlindMath.ApproximatelyZero(radiansRange))
			{
				return;
			}

			// Clearing first keeps ranges from earlier calls from piling up.
			_rangeDrawer.ClearRanges();

			_rangeDrawer.DrawRange(origin, radiansRange);
		}

		public void ClearRange()
		{
			_rangeDrawer.ClearRanges();
		}
	}
}
