/*
 * Contract for ExampleModel: a settable text value and integer list, both observed by its
 * presenter.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.AnotherExample;
using Ralvevik.MVRP.Model;

using System.Collections.Generic;

namespace Ralvevik.MVRP.Examples.Example
{
    public partial interface IExample : IModel
    {
        string Text { get; set; }

        IList<int> Numbers { get; set; }
    }
}
