/*
 * Supplies the game session and the menu's session config with their storages and presenter
 * factories. The session factory creates models through an entity storage, and the session storage
 * uses the serialized singleton base. The config storage is built on SingletonEntityStorage
 * instead of the serialized variant.
 */
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using JetBrains.Annotations;

namespace Evdarel.Game.Session
{
    public class GameSessionFactory : SerializableModelFactory<IGameSession, GameSessionModel>
    {
        public GameSessionFactory(IEntitiesStorage<IGameSession> storage) : base(storage) { }
    }

    /// <summary>
    /// Holds the match's one game session, restored with the save.
    /// </summary>
    public class GameSessionStorage : SerializedSingletonEntityStorage<IGameSession, GameSessionModel, GameSessionReactivePresenter>
    {
        public GameSessionStorage(GameSessionReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    /// <summary>
    /// Has no members; its creation comes from the BindFactory registration in the installer.
    /// </summary>
    public sealed class GameSessionReactivePresenterFactory : ReactivePresenterFactory<GameSessionModel, GameSessionReactivePresenter>
    {
    }

    [UsedImplicitly]
    public class GameSessionReactivePresenter : ReactivePresenter<GameSessionModel>
    {
        public GameSessionReactivePresenter(GameSessionModel model) : base(model) { }

        /// <summary>
        /// Empty, so binding a session model to this presenter wires nothing.
        /// </summary>
        protected override void BindDataSourceImpl(GameSessionModel model) { }
    }

    /// <summary>
    /// Keeps the menu's one session config, with its presenter driving the selection windows.
    /// </summary>
    public class GameSessionConfigStorage : SingletonEntityStorage<IGameSessionConfig, GameSessionConfigModel, GameSessionConfigReactivePresenter>
    {
        public GameSessionConfigStorage(GameSessionConfigReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    public sealed class GameSessionConfigReactivePresenterFactory : ReactivePresenterFactory<GameSessionConfigModel, GameSessionConfigReactivePresenter>
    {
    }
}
