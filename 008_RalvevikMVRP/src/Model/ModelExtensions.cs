using System;

namespace Ralvevik.MVRP.Model {
    public static class ModelExtensions {
        public static T Cast<T>(this IModel model) where T : IModel => (T) model;

        /// <summary>
        /// The property's stream typed dynamic, so a caller can pass its values on without naming their type.
        /// </summary>
        public static IObservable<dynamic> StreamFor(this IModel model, string label) => model.GetProperty(label).Stream;
    }
}
