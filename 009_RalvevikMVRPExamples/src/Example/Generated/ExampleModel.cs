/*
 * Model backing IExample, with Text held in a SingleProperty and Numbers in a CollectionProperty.
 * Both are created in the constructor before RegisterDataStreams(this) is called.
 * ExampleReactivePresenter later looks up the Text and Numbers streams by name.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Examples.Example.Generated
{
	[UsedImplicitly]
	public class ExampleModel : Model<ExampleModel>, IExample
    {
		private readonly SingleProperty<string> _text;
		public string Text
		{
			get => _text.Value;
			set => _text.Value = value;
		}

		private CollectionProperty<int> _numbers;	
		public IList<int> Numbers
		{
			get => _numbers.Collection;
			set => _numbers = new CollectionProperty<int>(_numbers.Collection, value);
		}

		
		public ExampleModel(int id)
			: base(id)
		{
			_text = new SingleProperty<string>();
			_numbers = new CollectionProperty<int>();
			
			RegisterDataStreams(this);
		}
	}
}
