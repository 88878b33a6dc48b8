/*
 * Holds session state: the current scene list, the current window name and the game session
 * description. Each value is kept in a property object, and the model registers with its base
 * through RegisterDataStreams.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Game.Session;
using JetBrains.Annotations;

namespace Evdarel.Session
{
    [UsedImplicitly]
    public class SessionModel : Model<SessionModel>, ISession
    {
        private CollectionProperty<string> _currentScenes = null;
        private readonly SingleProperty<string> _currentWindow = null;
        private readonly SingleProperty<IGameSessionDescription> _gameSessionDescription = null;

        public IList<string> CurrentScenes
        {
            get => _currentScenes.Collection;
            // Setting the list swaps in a new CollectionProperty, built from the current
            // collection and the assigned list, instead of changing the existing one, which is why
            // this field is not readonly.
            set => _currentScenes = new CollectionProperty<string>(_currentScenes.Collection, value);
        }

        public string CurrentWindow
        {
            get => _currentWindow.Value;
            set => _currentWindow.Value = value;
        }

        public IGameSessionDescription GameSessionDescription
        {
            get => _gameSessionDescription.Value;
            set => _gameSessionDescription.Value = value;
        }


        public SessionModel(int id) : base(id)
        {
            _currentScenes = new CollectionProperty<string>();
            _currentWindow = new SingleProperty<string>();
            _gameSessionDescription = new SingleProperty<IGameSessionDescription>();

            // Called only after the three property fields are assigned, so they are already set
            // when the model registers itself.
            RegisterDataStreams(this);
        }
    }
}
