/*
 * Holds one superpower's research state: the superpower id and a research library of nodes. The
 * injected constructor runs the plain one, then stores the library and registers two serialization
 * entries. The id is serialized as four bytes, and the library uses its own Serialize and
 * Deserialize.
 */
namespace Evdarel.Research
{
	using System;
	using System.Collections.Generic;
	using Data;
	using JetBrains.Annotations;
	using Ralvevik.MVRP.Model;
	using Zenject;
	using static Ralvevik.BlindUtilities.DebugUtilities.BlindAssertions;
	using ByteArrayConverter = Ralvevik.MVRP.Model.ByteArrayConverter;

	[UsedImplicitly]
	public class SuperpowerResearchModel : SerializableModel<SuperpowerResearchModel>, ISuperpowerResearch
	{
		public int SuperpowerId { get; private set; }
		public ResearchLibrary Subjects { get; private set; }

		/// <summary>
		/// The list is created inline, so it is already there when the injected constructor appends
		/// entries after the chained constructor has run.
		/// </summary>
		protected sealed override List<PropertySerialization> SerializationStrategy { get; } = new List<PropertySerialization>();

		/// <summary>
		/// This constructor leaves Subjects unset and registers no serialization entries.
		/// </summary>
		public SuperpowerResearchModel(int id, int superpowerId) : base(id)
		{
			SuperpowerId = superpowerId;
			RegisterDataStreams(this);
		}

		[Inject]
		public SuperpowerResearchModel(int id, int superpowerId, ResearchLibrary library) : this(id, superpowerId)
		{
			Subjects = library.AssertNotNull();
			SerializationStrategy.AddRange(new[]
			{
				new PropertySerialization("SuperpowerId", () => BitConverter.GetBytes(SuperpowerId), c => SuperpowerId = c.ReadInt()),
				new PropertySerialization("Subjects", Subjects.Serialize, Subjects.Deserialize)
			});
		}
	}
}
