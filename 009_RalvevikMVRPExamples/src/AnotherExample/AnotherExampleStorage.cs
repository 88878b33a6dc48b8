/*
 * Serialized singleton storage of IAnotherExample entities that creates their presenters with the
 * injected factory. The installer binds it once under all its interfaces.
 */
using Ralvevik.MVRP.Serialization;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    public class AnotherExampleStorage : SerializedSingletonEntityStorage<IAnotherExample, AnotherExampleModel,
        AnotherExampleReactivePresenter>
    {
        public AnotherExampleStorage(AnotherExampleReactivePresenterFactory presenterFactory)
            : base(presenterFactory)
        {
        }
    }
}
