/*
 * Contract for BarModel: a text value and an integer list. IFoo holds references to models of this
 * type.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

using System.Collections.Generic;

namespace Ralvevik.MVRP.Examples.MockModel.Bar
{
    public partial interface IBar : IModel
    {
        string Text { get; set; }

        IList<int> NumbersList { get; set; }
    }
}
