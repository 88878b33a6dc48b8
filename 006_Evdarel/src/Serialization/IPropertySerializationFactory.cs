/*
 * Builds a PropertySerialization for a named model property, either from a getter and setter pair
 * or from a list of models.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;

namespace Evdarel.Serialization
{
    public interface IPropertySerializationFactory<TModel>
        where TModel : IModel
    {
        PropertySerialization Create(string name, Func<TModel> getter, Action<TModel> setter);
        PropertySerialization Create(string name, IList<TModel> list);
    }
}
