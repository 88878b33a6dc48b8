/*
 * Fills the main menu window's cheat command slots at construction with three actions. These
 * actions unlock every available superpower, reset progress and tutorial, and store a save string
 * passed in by the window before continuing the game. Each action works only through the injected
 * persistent-data accessors and reset interfaces.
 */
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Managers;
using Evdarel.Development.Logging;
using Evdarel.Game;
using Evdarel.Superpowers;
using Evdarel.UiImplementation.Windows.MainMenu;
using JetBrains.Annotations;

namespace Evdarel.Development.Cheats
{
	[UsedImplicitly]
	public sealed class MainMenuCheat
	{
		private readonly MainMenuWindow _mainMenuWindow;
		private readonly IResetProgressCheat _resetProgressCheat;
		private readonly IResetTutorialCheat _resetTutorialCheat;

		private readonly ISuperpowersReader _superpowersReader;
		private readonly IPersistentDataAccess<PersistentProgressionData> _progressDataAccess;
		private readonly IPersistentDataAccess<PersistentGameSave> _saveDataAccess;

		public MainMenuCheat(MainMenuWindow mainMenuWindow,
			ISuperpowersReader superpowersReader,
			IResetProgressCheat resetProgressCheat,
			IResetTutorialCheat resetTutorial,
			IPersistentDataAccess<PersistentProgressionData> progressDataAccess,
			IPersistentDataAccess<PersistentGameSave> saveDataAccess)
		{
			_mainMenuWindow = mainMenuWindow.AssertNotNull();
			_resetProgressCheat = resetProgressCheat.AssertNotNull();
			_resetTutorialCheat = resetTutorial.AssertNotNull();
			_superpowersReader = superpowersReader.AssertNotNull();
			_progressDataAccess = progressDataAccess.AssertNotNull();
			_saveDataAccess = saveDataAccess.AssertNotNull();

			mainMenuWindow.AssertNotNull();
			
			mainMenuWindow.CheatUnlockAllCommand = new ConfigurableCommand(UnlockAll);
			mainMenuWindow.CheatResetProgressCommand = new ConfigurableCommand(ResetProgress);
			mainMenuWindow.CheatFakeSaveGame = new ConfigurableCommand<string>(InjectFakeSave);
		}

		/// <summary>
		/// This replaces progression instead of merging into it: both lists are cleared first. Each
		/// available superpower then gets one stats entry with 5 plays, 5 wins and a hardcore win,
		/// plus a conquering achievement under its name. The data is saved once at the end, so with
		/// 3 superpowers both lists end with 3 entries.
		/// </summary>
		private void UnlockAll()
		{
			PersistentProgressionData data = _progressDataAccess.Read();
			data.SuperpowerPlayStats.Clear();
			data.ConqueringAchievementsUnlocked.Clear();

			IReadOnlyList<ISuperpowerData> superpowers = _superpowersReader.AvailableSuperpowers;
			for (int i = 0; i < superpowers.Count; i++)
			{
				ISuperpowerData superpowerData = superpowers[i];

				var stats = new SuperpowerPlayStats
				{
					SuperpowerName = superpowerData.Name,
					PlayCount = 5,
					WinCount = 5,
					WonHardcore = true
				};

				data.SuperpowerPlayStats.Add(stats);
				data.ConqueringAchievementsUnlocked.Add(superpowerData.Name);
			}

			_progressDataAccess.Write(data);
		}

		/// <summary>
		/// Stored progress is reset first, then tutorial state, each through its own cheat
		/// interface.
		/// </summary>
		private void ResetProgress()
		{
			_resetProgressCheat.ResetProgress();
			_resetTutorialCheat.ResetTutorial();
		}

		private void InjectFakeSave(string save)
		{
			// The string is stored unchanged as Base64GameData through WriteImmediate before
			// ContinueGameCommand runs. If the window has no continue command, the save is only
			// stored.
			_saveDataAccess.WriteImmediate(new PersistentGameSave { Base64GameData = save });
			_mainMenuWindow.ContinueGameCommand?.Execute();
		}
	}
}
