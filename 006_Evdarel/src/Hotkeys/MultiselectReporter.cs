/*
 * Reports multiselect turning on and off from a set of keys. The first listed key pressed while
 * none is held raises MultiselectChanged with true, and releasing that same key raises it with
 * false. It subscribes to the update loop in its constructor and unsubscribes on Dispose.
 */
using System;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Hotkeys
{
	[UsedImplicitly]
	public sealed class MultiselectReporter : IUpdateable, IDisposable, IMultiselectReporter
	{
		#region Members

		private readonly ILoopManager _loopManager;
		private readonly KeyCode[] _keyCodes;

		private KeyCode _activeKey;

		public event Action<bool> MultiselectChanged;
		#endregion

                
                
		#region Properties

		public int UpdatePriority => 0;

		#endregion

                
                
		#region BaseCalls

		public MultiselectReporter(ILoopManager loopManager, KeyCode[] keyCodes)
		{
			_loopManager = loopManager;
			_keyCodes = keyCodes;
			_activeKey = KeyCode.None;
			_loopManager.Subscribe(this);
		}

		#endregion

                
                
		#region Flow

		public void OnUpdate(float deltaTime)
		{
			// While a key is held, all other keys are ignored; only the key that started
			// multiselect can end it.
			if (_activeKey != KeyCode.None)
			{
				if (Input.GetKeyUp(_activeKey))
				{
					_activeKey = KeyCode.None;
					MultiselectChanged?.Invoke(false);
				}

				return;
			}

			for (int i = 0; i < _keyCodes.Length; i++)
			{
				if (Input.GetKeyDown(_keyCodes[i]))
				{
					_activeKey = _keyCodes[i];
					MultiselectChanged?.Invoke(true);
					return;
				}
			}
		}

		public void Dispose()
		{
			_loopManager.Unsubscribe(this);
		}

		#endregion
	}
}
