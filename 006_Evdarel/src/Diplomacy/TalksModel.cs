/*
 * Holds one negotiation between two powers and ties its lifetime to its progress action in both
 * directions.
 */
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.GameActions;
using Evdarel.Superpowers;
using JetBrains.Annotations;

namespace Evdarel.Diplomacy {
	/// <summary>
	/// holds the data about the diplomatic negotiations
	/// </summary>
	[UsedImplicitly]
	public class TalksModel : Model<TalksModel>, ITalks {
		public ISuperpower Initiator { get; private set; }
		public ISuperpower Receiver { get; private set; }
		public IList<ISuperpower> ParticipatingSuperpowers { get; private set; }

		/// <summary>
		/// Progress of talks between initiator and receiver
		/// </summary>
		public IGameAction Progress { get; private set; }


		public TalksModel(int id, ISuperpower initiator, ISuperpower receiver, IList<ISuperpower> participatingSuperpowers, IGameAction progress) : base(id) {
			Initiator = initiator;
			Receiver = receiver;
			ParticipatingSuperpowers = participatingSuperpowers;
			Progress = progress;
			
			// When the progress action is disposed, the talks are disposed along with it.
			if(Progress != null) Progress.Disposing += (cm) => this.CascadeDispose();
			// In turn, disposing the talks disposes the action; a null Progress is skipped on both
			// sides.
			this.Disposing += (cm) => Progress?.Dispose();

			this.RegisterDataStreams();
		}
	}
}
