/*
 * Implements IAnotherExample by backing each property with a wrapper field: SingleProperty for
 * plain values, CollectionProperty for lists, and SingleModelProperty or ModelCollectionProperty
 * for references to IExample models. Getters and setters read and write the wrapper's Value or
 * Collection, so every change goes through a wrapper rather than a plain field. The partial part
 * holding PrepareDisposables works on the same two reference wrappers.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;

using Ralvevik.MVRP.Examples.Example;

using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.AnotherExample.Generated;
using Ralvevik.MVRP.Model;

using UniRx;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    [UsedImplicitly]
    public partial class AnotherExampleModel : SerializableModel<AnotherExampleModel>, IAnotherExample
    {
        private readonly SingleProperty<string> _text;
        private readonly SingleProperty<string> _explicitText;
        /// <summary>
        /// Not readonly because the Numbers setter swaps in a whole new wrapper; _refList is the
        /// same for RefList.
        /// </summary>
        private CollectionProperty<int> _numbers;
        private readonly SingleModelProperty<IExample> _reference;
        private readonly SingleModelProperty<IExample> _reference2;
        private ModelCollectionProperty<IExample> _refList;

        public string Text
        {
            get => _text.Value;
            set => _text.Value = value;
        }
        
        /// <summary>
        /// Has no backing wrapper or setter, so it keeps its default unless a constructor assigns
        /// it.
        /// </summary>
        public string ReadOnlyText { get; }
        
        public void Method0(int parameter)
        {
            throw new NotImplementedException();
        }

        public Dictionary<int, string> Method1(int parameter0, string parameter1)
        {
            throw new NotImplementedException();
        }

        public void Method2(Dictionary<int, string> parameter0)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The only serialization strategy listed for the SerializableModel base is
        /// LinkToCloneSource.
        /// </summary>
        protected sealed override List<PropertySerialization> SerializationStrategy { get; }
            = new List<PropertySerialization>
            {
                PropertySerialization.LinkToCloneSource
            };
        

        public string ExplicitText
        {
            get => _explicitText.Value;
            set => _explicitText.Value = value;
        }

        public IList<int> Numbers
        {
            get => _numbers.Collection;
            // Builds a new wrapper from the current collection and the assigned list instead of
            // editing items in place, and stores it in _numbers.
            set => _numbers = new CollectionProperty<int>(_numbers.Collection, value);
        }

        public IExample Reference
        {
            get => _reference.Value;
            set => _reference.Value = value;
        }

        /// <summary>
        /// Public access is read-only. Assignment exists only through the explicit IAnotherExample
        /// implementation below, so a caller must hold an IAnotherExample reference to set it.
        /// </summary>
        public IExample Reference2 => _reference2.Value;

        IExample IAnotherExample.Reference2
        {
            get => _reference2.Value;
            set => _reference2.Value = value;
        }

        public IList<IExample> RefList
        {
            get => _refList.Collection;
            set => _refList = new ModelCollectionProperty<IExample>(_refList.Collection, value);
        }
        
        /// <summary>
        /// The private setter matches IAnotherExample, which declares only a getter.
        /// </summary>
        public ICommand Command0 { get; private set; }
        public ICommand<int> Command1 { get; set; }
        public ICommand<IExample> Command2 { get; set; }

        private void DisposeReference(IModel model)
        {
            Reference?.Dispose();
        }
    }
}
