/*
 * Contract for AnotherExampleModel, with attributes marking how members are initialized,
 * serialized and disposed. These match the model's code: Singleton matches its singleton storage.
 * The AdditionalParameters double and the InitExplicitly string and ICommand<IExample> types match
 * the factory's Create parameters. The two CascadeDispose references are the wrappers that
 * PrepareDisposables passes entities to.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.Example;
using Ralvevik.MVRP.Model;

using System.Collections.Generic;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    [Singleton]
    [AdditionalParameters(typeof(double))]
    public partial interface IAnotherExample : ISerializableModel
    {
        string Text { get; set; }
        
        [PutToStub]
        [DoNotInit]
        string ReadOnlyText { get; }

        [InitExplicitly]
        string ExplicitText { get; set; }

        IList<int> Numbers { get; set; }

        [CascadeDispose(CascadeDirection.Down)]
        IExample Reference { get; set; }

        [CascadeDispose(CascadeDirection.ToAllLinked)]
        IExample Reference2 { get; set; }
        
        IList<IExample> RefList { get; set; }
        
        void Method0(int parameter);

        Dictionary<int, string> Method1(int parameter0, string parameter1);

        void Method2(Dictionary<int, string> parameter0);

        ICommand Command0 { get; }
        
        ICommand<int> Command1 { get; set; }

        [InitExplicitly]
        ICommand<IExample> Command2 { get; set; }
    }
}
