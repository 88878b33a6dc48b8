/*
 * Gives a single stream that fires when any nation of a power changes its silos or its "Activity"
 * property. The set of watched nations is rebuilt whenever the number of nations changes. Switch
 * drops the old subscriptions, and ThrottleFrame(1) collapses a burst of changes into one signal
 * delivered on the main thread.
 */
using System;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Nations;
using UniRx;

namespace Evdarel.Superpowers
{
	public static class SuperpowerSiloWatcher
	{
		public static IObservable<Unit> ObserveRocketCountChange(this ISuperpower power)
		{
			var nations = power.GetCollection<INation>("Nations");
			// StartWith builds the first merged stream at once, because the count observer does
			// not report the current count.
			return nations.ObserveCountChanged(false)
			              .StartWith(nations.Count)
			              .Select(_ =>
			              {
				              var count   = power.Nations.Count;
				              // Two slots per nation: even indexes hold silo changes and odd
				              // indexes hold activity changes.
				              var streams = new IObservable<Unit>[count * 2];
				              
				              for (int i = 0; i < count; i++)
				              {
					              streams[i * 2]     = power.Nations[i].Silos.Changed;
					              streams[i * 2 + 1] = power.Nations[i].GetProperty<IGameAction>("Activity").AsUnitObservable();
				              }
				              return Observable.Merge(streams);
			              })
			              .Switch()
			              .ThrottleFrame(1)
			              .ObserveOnMainThread();
		}
	}
}
