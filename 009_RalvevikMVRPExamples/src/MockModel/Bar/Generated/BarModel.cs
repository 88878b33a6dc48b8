/*
 * Model backing IBar, with Text in a SingleProperty and NumbersList in a CollectionProperty.
 * Assigning NumbersList replaces the wrapper with one built from the current collection and the
 * new list. Both wrappers exist before RegisterDataStreams(this) runs.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Examples.MockModel.Bar.Generated
{
	[UsedImplicitly]
	public class BarModel : Model<BarModel>, IBar
    {
		private readonly SingleProperty<string> _text;
		public string Text
		{
			get => _text.Value;
			set => _text.Value = value;
		}

		private CollectionProperty<int> _numbersList;	
		public IList<int> NumbersList
		{
			get => _numbersList.Collection;
			set => _numbersList = new CollectionProperty<int>(_numbersList.Collection, value);
		}

		
		public BarModel(int id)
			: base(id)
		{
			_text = new SingleProperty<string>();
			_numbersList = new CollectionProperty<int>();
			
			RegisterDataStreams(this);
		}
	}
}
