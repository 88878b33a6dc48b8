/*
 * Declares the factory, storage and presenter-factory types for the state-of-war model. The
 * storage holds a single state-of-war entity, and the factory creates it through that storage.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;

namespace Evdarel.Game
{
    public class StateOfWarFactory : SerializableModelFactory<IStateOfWar, StateOfWarModel, int>
    {
        public StateOfWarFactory(IEntitiesStorage<IStateOfWar> storage) : base(storage) { }
        
        /// <summary>
        /// A parameterless overload that always passes -1 as the int argument to the base Create.
        /// </summary>
        public IStateOfWar Create()
        {
            return Create(-1);
        }
    }
    
    public class StateOfWarStorage : SerializedSingletonEntityStorage<IStateOfWar, StateOfWarModel, StateOfWarReactivePresenter>
    {
        public StateOfWarStorage(StateOfWarReactivePresenterFactory presenterFactory) : base(presenterFactory)
        {
            
        }
    }
    
    /// <summary>
    /// Adds nothing to the base reactive presenter factory. It only fixes the model and presenter
    /// types for StateOfWarStorage.
    /// </summary>
    public sealed class StateOfWarReactivePresenterFactory : Ralvevik.MVRP.Presenter.ReactivePresenterFactory<StateOfWarModel, StateOfWarReactivePresenter>
    {
    }
}
