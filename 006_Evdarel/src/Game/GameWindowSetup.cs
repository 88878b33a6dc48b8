/*
 * Wires the game window's command slots once at scene start. A single fast-forward command
 * instance serves both the window's FastForwardCommand and the FastForward hotkey in the Game
 * group, so the button and the key run the same object. The window also gets a newly created
 * diplomacy command.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.Diplomacy;
using Evdarel.Hotkeys;
using Evdarel.UiImplementation.Windows;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Game
{
    [UsedImplicitly]
    public sealed class GameWindowSetup : IInitializable
    {
        private readonly GameWindow               _gameWindow;
        private readonly FastForwardToggleCommand.Factory _fastCommandFactory;
        private readonly HotkeyMonitor            _hotkeyMonitor;
        private readonly DiplomacyCommand.Factory _diplomacyCommandFactory;

        public GameWindowSetup(GameWindow gameWindow, 
            FastForwardToggleCommand.Factory fastCommandFactory, HotkeyMonitor hotkeyMonitor, DiplomacyCommand.Factory diplomacyCommandFactory)
        {
            _gameWindow       = gameWindow.AssertNotNull();
            _fastCommandFactory = fastCommandFactory.AssertNotNull();
            _hotkeyMonitor    = hotkeyMonitor.AssertNotNull();
            _diplomacyCommandFactory = diplomacyCommandFactory.AssertNotNull();
        }

        public void Initialize()
        {
            // One instance is created and shared, so any state held by the command is the same
            // whether the button or the hotkey triggers it.
            var fastForwardCommand = _fastCommandFactory.Create();
            _gameWindow.FastForwardCommand = fastForwardCommand;
            _hotkeyMonitor.RegisterCommand(HotkeyAction.FastForward, HotkeyGroup.Game, fastForwardCommand);
            _gameWindow.DiplomacyCommand = _diplomacyCommandFactory.Create();
        }
    }
}
