/*
 * Base class for superweapon controllers. Use runs the subclass's UseImpl only after IsAvailable
 * passes, and returns null otherwise. Subclasses supply the range, weapon type and state machine.
 */
using System;
using Evdarel.Ability.State;
using Evdarel.GameActions;
using Evdarel.Rockets;
using Evdarel.Superpowers;
using UnityEngine;

namespace Evdarel.Superweapons
{
	public abstract class SuperweaponController : ISuperweaponController
	{
		public abstract float EffectRange { get; }
		public abstract WeaponType Superweapon { get; }

		protected abstract IGameAction UseImpl(ISuperpower superpower, Vector3 target,
			GameObject targetObject);

		public abstract IAbilityStateMachine MakeStateMachine(Ability.IAbility ability, string researchName);
		public event Action<IGameAction> Used;

		public IGameAction Use(ISuperpower superpower, Vector3 target, GameObject targetObject)
		{
			if (IsAvailable(superpower, target))
			{
				return UseImpl(superpower, target, targetObject);
			}

			return null;
		}

		/// <summary>
		/// A superpower without a capital can never fire, since launches start from the capital's
		/// position. Subclasses may add further checks by overriding IsAvailableImpl.
		/// </summary>
		public bool IsAvailable(ISuperpower superpower, Vector3 target)
		{
			if (superpower.Capital == null)
			{
				return false;
			}

			return IsAvailableImpl();
		}

		protected virtual bool IsAvailableImpl()
		{
			return true;
		}

		/// <summary>
		/// Used is raised only here, not by Use, so callers must report a use themselves.
		/// </summary>
		public void NotifyUsed(IGameAction power)
		{
			Used?.Invoke(power);
		}
	}
}
