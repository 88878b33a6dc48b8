/*
 * Adds to AnotherExampleModel the PrepareDisposables override. It passes the entity list to both
 * IExample reference wrappers, the two members marked CascadeDispose in IAnotherExample.
 */
using System.Collections.Generic;

using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.Example;
using Ralvevik.MVRP.Examples.Example.Generated;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Storage;

using Zenject;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    public partial class AnotherExampleModel
    {
        public override void PrepareDisposables(List<IModel> entities)
        {
            _reference.AddDisposableToAll(entities);
            _reference2.AddDisposableToAll(entities);
        }
    }
}
