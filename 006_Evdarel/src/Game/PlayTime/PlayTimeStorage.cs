/*
 * Gives the play-time model a factory that works through an entity storage, and a serialized
 * singleton storage that builds its presenter through the presenter factory.
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game.PlayTime
{
    public class PlayTimeFactory : SerializableModelFactory<IPlayTime, PlayTimeModel>
    {
        public PlayTimeFactory(IEntitiesStorage<IPlayTime> storage) : base(storage) { }
    }

    /// <summary>
    /// Holds the match's one play time, restored with the save.
    /// </summary>
    public class PlayTimeStorage : SerializedSingletonEntityStorage<IPlayTime, PlayTimeModel, PlayTimeReactivePresenter>
    {
        public PlayTimeStorage(PlayTimeReactivePresenterFactory presenterFactory) : base(presenterFactory) { }
    }

    /// <summary>
    /// Has no members of its own; the installer registers it with BindFactory, which supplies the
    /// creation.
    /// </summary>
    public sealed class PlayTimeReactivePresenterFactory : Ralvevik.MVRP.Presenter.ReactivePresenterFactory<PlayTimeModel, PlayTimeReactivePresenter>
    {
    }
}
