/*
 * Model backing IFoo that holds references to other models rather than plain data: BarReference in
 * a SingleModelProperty and BarCollection in a ModelCollectionProperty. Setting BarCollection
 * builds a new wrapper from the current collection and the assigned list. Both wrappers are
 * created before RegisterDataStreams(this).
 */
using System.Collections.Generic;
using JetBrains.Annotations;

using Ralvevik.MVRP.Examples.MockModel.Bar;

using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Examples.MockModel.Foo.Generated
{
	[UsedImplicitly]
	public class FooModel : Model<FooModel>, IFoo
    {
		private readonly SingleModelProperty<IBar> _barReference;
		public IBar BarReference
		{
			get => _barReference.Value;
			set => _barReference.Value = value;
		}

		private ModelCollectionProperty<IBar> _barCollection;	
		public IList<IBar> BarCollection
		{
			get => _barCollection.Collection;
			set => _barCollection = new ModelCollectionProperty<IBar>(_barCollection.Collection, value);
		}

		
		public FooModel(int id)
			: base(id)
		{
			_barReference = new SingleModelProperty<IBar>();
			_barCollection = new ModelCollectionProperty<IBar>();
			
			RegisterDataStreams(this);
		}
	}
}
