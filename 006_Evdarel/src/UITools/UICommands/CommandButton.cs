/*
 * The button form of a command selectable: each click runs the bound command's parameterless
 * Execute, and a click does nothing while no command is set.
 */
using Ralvevik.MVRP.Command;
using UnityEngine;
using UnityEngine.UI;

namespace Evdarel.UITools.UICommands
{
	[RequireComponent(typeof(Button))]
	public sealed class CommandButton : CommandSelectable<Button>
	{
		protected override void AwakeImpl()
		{
			Selectable.onClick.AddListener(OnButtonClicked);
		}

		private void OnButtonClicked()
		{
			(Command as ICommand)?.Execute();
		}
	}
}
