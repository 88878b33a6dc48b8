/*
 * Contract for FooModel: one IBar reference and a list of IBar models, both settable.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.MockModel.Bar;
using Ralvevik.MVRP.Model;

using System.Collections.Generic;

namespace Ralvevik.MVRP.Examples.MockModel.Foo
{
    public partial interface IFoo : IModel
    {
        IBar BarReference { get; set; }

        IList<IBar> BarCollection { get; set; }
    }
}
