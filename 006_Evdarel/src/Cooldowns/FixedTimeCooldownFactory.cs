/*
 * Produces cooldown game actions for a set owner and duration. The action type defaults to
 * Cooldown, and every call delegates to GameActionFactory with the stored owner and time.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.GameActions;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Cooldowns
{
	[UsedImplicitly]
	public sealed class FixedTimeCooldownFactory : IAbilityCooldownFactory
	{
		private readonly int _owner;
		private readonly float _time;
		private readonly GameActionFactory _actionFactory;

		public FixedTimeCooldownFactory(int owner, float time, GameActionFactory actionFactory)
		{
			_owner = owner;
			_time = time;
			_actionFactory = BlindAssertions.AssertNotNull(actionFactory);
		}

		public IGameAction Create(GameActionType type = GameActionType.Cooldown)
			=> _actionFactory.Create(_owner, _time, type, false);

		/// <summary>
		/// A Zenject placeholder factory: callers pass the owner and the time, and the container
		/// supplies the GameActionFactory.
		/// </summary>
		[UsedImplicitly]
		public class Provider : PlaceholderFactory<int, float, FixedTimeCooldownFactory>
		{ }
	}
}
