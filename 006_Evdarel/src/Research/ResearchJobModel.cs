/*
 * Holds one research job: the game action to run, the research name and the owning superpower id.
 * Its lifetime is tied to the action both ways: when the action is disposed, the job cascades its
 * own disposal, and disposing the job disposes the current action if it is IDisposable. The
 * injected constructor runs the plain one first and then adds serialization entries for all three
 * properties.
 */
namespace Evdarel.Research
{
	using System;
	using System.Collections.Generic;
	using Ralvevik.MVRP.Model;
	using GameActions;
	using JetBrains.Annotations;
	using Evdarel.Serialization;
	using Nations;
	using Zenject;
	using ByteArrayConverter = Ralvevik.MVRP.Model.ByteArrayConverter;

	[UsedImplicitly]
	public class ResearchJobModel : SerializableModel<ResearchJobModel>, IResearchJob
	{
		[Inject]
		public ResearchJobModel(int id, IGameAction action, string researchName, int superpowerId,
			GameActionPropertySerializationFactory actionPropertySerializationFactory, NationPropertySerializationFactory nationPropSerializationFactory) : this(id, action, researchName, superpowerId)
		{
			// SuperpowerId is written as the four bytes from BitConverter and read back with
			// ReadInt.
			SerializationStrategy.AddRange(new[]
			{
				actionPropertySerializationFactory.Create("Action", () => Action, a =>
				{
					// An action restored during deserialization gets the same two-way disposal
					// link that the plain constructor sets up.
					Action = a;
					if(a != null)
					{
						a.Disposing += CascadeDispose;
						Disposing += _ => (a as IDisposable)?.Dispose();
					}
				}),
				new StringPropertySerialization("ResearchName", () => ResearchName, r => ResearchName = r),
				new PropertySerialization("SuperpowerId", () => BitConverter.GetBytes(SuperpowerId), c => SuperpowerId = c.ReadInt()),
				
			});
		}
		
		protected sealed override List<PropertySerialization> SerializationStrategy { get; }

		public IGameAction Action { get; private set; }
		public string ResearchName { get; private set; }
		public int SuperpowerId { get; private set; }

		public ResearchJobModel(int id, IGameAction action, string researchName, int superpowerId) : base(id)
		{
			// This list must exist before the injected constructor runs its AddRange, because the
			// chained constructor runs first.
			SerializationStrategy = new List<PropertySerialization>();
			Action = action;
			if(Action != null)
			{
				Action.Disposing += CascadeDispose;
			}
			// The handler reads Action when disposal happens, so it disposes whichever action is
			// current at that time.
			Disposing += _ => (Action as IDisposable)?.Dispose();
			ResearchName = researchName;
			SuperpowerId = superpowerId;
			RegisterDataStreams(this);
		}
	}
}
