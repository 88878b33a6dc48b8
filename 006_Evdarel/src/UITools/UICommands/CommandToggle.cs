/*
 * The toggle form of a command selectable: every value change, on or off, runs the bound command's
 * parameterless Execute, and the new value is not passed on.
 */
using Ralvevik.MVRP.Command;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UITools.UICommands
{
	public sealed class CommandToggle : CommandSelectable<Toggle>
	{
		protected override void AwakeImpl()
		{
			Selectable.onValueChanged.AddListener(OnToggleClicked);
		}

		private void OnToggleClicked(bool toggleValue)
		{
			(Command as ICommand)?.Execute();
		}
	}
}
