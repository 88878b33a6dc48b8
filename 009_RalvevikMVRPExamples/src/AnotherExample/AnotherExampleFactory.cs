/*
 * Creates AnotherExampleModel instances exposed as IAnotherExample. The four trailing type
 * arguments are the Create parameters, which is why ExampleController calls Create(null, null,
 * null, 0d).
 */
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using Zenject;

using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.Example;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    public class AnotherExampleFactory : SerializableModelFactory<IAnotherExample, AnotherExampleModel, string, ICommand, ICommand<IExample>, double>
    {
        public AnotherExampleFactory(IEntitiesStorage<IAnotherExample> storage)
            : base(storage)
        {
        }
    }
}
