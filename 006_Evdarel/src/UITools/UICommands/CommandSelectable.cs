/*
 * Keeps one externally set command bound to a selectable and reflects its CanExecute through the
 * behaviour chosen in the inspector. Init moves the subscription from the old command to the new
 * one and applies the current state at once, and later CanExecuteChanged events reapply it.
 * Subclasses hook their input in AwakeImpl, which runs only after Awake has fetched Selectable, so
 * the overrides can use it.
 */
using Ralvevik.MVRP.Command;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;
using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;

namespace Evdarel.UITools.UICommands
{
	/// <summary>
	///  Binds an ICommand to a selectable and sets it disabled while Command can't be executed
	/// </summary>
	[RequireComponent(typeof(Selectable))]
	public abstract class CommandSelectable<T> : MonoBehaviour where T : Selectable
	{
		private enum StateChangeBehaviour
		{
			[UsedImplicitly] Ignore,
			[UsedImplicitly] ToggleInteractivity,
			[UsedImplicitly] ToggleObjectActiveState,
			[UsedImplicitly] ToggleButtonEnable
		}

		[SerializeField]
		private StateChangeBehaviour _stateChangeBehaviour;

		[SerializeField]
		private GameObject _objectToToggle;

		public T Selectable { get; private set; }

		/// <summary>
		///  Command that has to be initialized externally
		/// </summary>
		public ICommand Command { get; private set; }

		private void Awake()
		{
			Selectable = GetComponent<T>();
			AwakeImpl();
		}

		protected virtual void AwakeImpl()
		{
		}

		/// <summary>
		/// Passing null drops the subscription and shows the cannot-execute state.
		/// </summary>
		public void Init(ICommand command)
		{
			if (Command != null)
			{
				// Unsubscribing first keeps a replaced command from still driving this selectable.
				Command.CanExecuteChanged -= OnStateChanged;
			}

			Command = command;

			if (Command != null)
			{
				// The state is applied before subscribing, so the selectable matches the command
				// immediately.
				OnStateChanged(Command);
				Command.CanExecuteChanged += OnStateChanged;
			}
			else
			{
				VisualizeStateChange(false);
			}
		}

		private void OnStateChanged(ICommand sender)
		{
			VisualizeStateChange(sender.CanExecute());
		}

		private void VisualizeStateChange(bool canExecute)
		{
			switch (_stateChangeBehaviour)
			{
				// Placing default on the Ignore case makes any unlisted value do nothing.
				default:
				case StateChangeBehaviour.Ignore:
					break;
				case StateChangeBehaviour.ToggleInteractivity:
					Selectable.interactable = canExecute;
					break;
				case StateChangeBehaviour.ToggleObjectActiveState:
					// This mode needs _objectToToggle assigned in the inspector.
					_objectToToggle.SetActive(canExecute);
					break;
				case StateChangeBehaviour.ToggleButtonEnable:
					((Behaviour) Selectable).enabled = canExecute;
					break;
			}
		}

		/// <summary>
		/// The handler is removed so that the command holds no reference to a destroyed component.
		/// </summary>
		private void OnDestroy()
		{
			if (Command != null)
			{
				Command.CanExecuteChanged -= OnStateChanged;
			}
		}
	}
}
