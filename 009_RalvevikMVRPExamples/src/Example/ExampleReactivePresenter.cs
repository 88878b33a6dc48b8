/*
 * Presenter for ExampleModel that writes the model's Text and Numbers changes to the Unity
 * console. BindDataSourceImpl looks up the model's reactive streams by property name and adds each
 * subscription to the base class's Subscriptions.
 */
using System;
using System.Linq;
using UniRx;
using JetBrains.Annotations;
using UnityEngine;

using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Examples.Example.Generated;
using Ralvevik.MVRP.Presenter;

namespace Ralvevik.MVRP.Examples.Example
{
    [UsedImplicitly]
    public class ExampleReactivePresenter : ReactivePresenter<ExampleModel>
    {
        protected override void BindDataSourceImpl(ExampleModel model)
        {
            // Demo of how this Reactive Presenter proxy works.
            // We can get ReactiveCollections from base Model class using GetCollection<>() method.

            Subscriptions.Add(model.GetProperty<string>(nameof(ExampleModel.Text)).Subscribe(OnTextChanged));
            
            ReactiveCollection<int> numbers = model.GetCollection<int>(nameof(ExampleModel.Numbers));

            // With includeCurrentValue false, the count at subscription time is not logged. Each
            // later add or remove logs all numbers joined without separators, so 2, 4 and 8 become
            // "248".
            Subscriptions.Add(numbers
                .ObserveCountChanged(includeCurrentValue: false)
                .Subscribe(_ => OnCountChanged(string.Concat(numbers.AsEnumerable()))));
        }

        private static void OnTextChanged(string text)
        {
            Debug.Log(text);
        }
        
        private static void OnCountChanged(string numbers)
        {
            Debug.Log(numbers);
        }

        public ExampleReactivePresenter(ExampleModel model)
            : base(model)
        {
        }
    }
}
