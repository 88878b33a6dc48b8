using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.Example;
using Ralvevik.MVRP.Model;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
	public partial class AnotherExampleModel
	{
		/// <summary>
		/// The [InitExplicitly] members and the get-only Command0 come in as parameters, followed by
		/// the [AdditionalParameters] value, which the model does not keep.
		/// </summary>
		public AnotherExampleModel(int id, string explicitText, ICommand command0, ICommand<IExample> command2, double additionalParameter)
			: base(id)
		{
			_text = new SingleProperty<string>();
			_explicitText = new SingleProperty<string>(explicitText);
			_numbers = new CollectionProperty<int>();
			_reference = new SingleModelProperty<IExample>();
			_reference2 = new SingleModelProperty<IExample>();
			_refList = new ModelCollectionProperty<IExample>();
			Command0 = command0;
			Command2 = command2;

			RegisterDataStreams(this);
		}
	}
}
