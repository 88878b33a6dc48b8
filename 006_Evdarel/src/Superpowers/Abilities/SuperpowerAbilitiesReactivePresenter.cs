/*
 * Connects a superpower's ability set to the on-screen ability buttons and game hotkeys, but only
 * for the superpower the current session has selected. If the model is already initialized,
 * binding wires it up at once; otherwise it subscribes to Initialized and waits. Both paths end in
 * OnAbilitiesInitialized, which assigns the four abilities to the view and registers one hotkey
 * command per ability.
 */
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Storage;
using Evdarel.Hotkeys;
using Evdarel.Session;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Superpowers.Abilities
{
	[UsedImplicitly]
	public class SuperpowerAbilitiesReactivePresenter : ReactivePresenter<SuperpowerAbilitiesModel>
	{
		private readonly ISingletonStorage<ISession> _session;
		private readonly ISuperpowerAbilitiesView _view;
		private readonly HotkeyMonitor _hotkeyMonitor;
		
		/// <summary>
		/// Leaves the dependencies null; only the injected constructor below sets them.
		/// </summary>
		public SuperpowerAbilitiesReactivePresenter(SuperpowerAbilitiesModel model) : base(model) { }

		[Inject]
		public SuperpowerAbilitiesReactivePresenter(SuperpowerAbilitiesModel model, ISuperpowerAbilitiesView view, 
			ISingletonStorage<ISession> session, HotkeyMonitor hotkeyMonitor) : this(model)
		{
			_view = view.AssertNotNull();
			_session = session.AssertNotNull();
			_hotkeyMonitor = hotkeyMonitor.AssertNotNull();
		}

		protected override void BindDataSourceImpl(SuperpowerAbilitiesModel model)
		{
			// Ability sets of other superpowers are skipped, so only the player's own abilities
			// reach the view and hotkeys.
			if (model.SuperpowerId != _session.Value.GameSessionDescription.SelectedSuperpower)
			{
				return;
			}
			
			if (model.IsInitialized)
			{
				OnAbilitiesInitialized(model);
				return;
			}
			
			model.Initialized += OnAbilitiesInitialized;
		}

		private void OnAbilitiesInitialized(ISuperpowerAbilities model)
		{
			// Unsubscribing first means the handler runs once per subscription; on the direct path
			// it does nothing.
			model.Initialized -= OnAbilitiesInitialized;
			_view.FirstStrikeCommand = model.FirstStrike;
			_view.ScanCommand = model.Scan;
			_view.Superweapon1Command = model.Superweapon1;
			_view.Superweapon2Command = model.Superweapon2;
			
			_hotkeyMonitor.RegisterCommand(HotkeyAction.FirstStrike, HotkeyGroup.Game, 
				new Game.ConfigurableCommand(model.FirstStrike.Use, null));
			_hotkeyMonitor.RegisterCommand(HotkeyAction.Scan, HotkeyGroup.Game, 
				new Game.ConfigurableCommand(model.Scan.Use, null));
			_hotkeyMonitor.RegisterCommand(HotkeyAction.FirstSuperweapon, HotkeyGroup.Game, 
				new Game.ConfigurableCommand(model.Superweapon1.Use, null));
			_hotkeyMonitor.RegisterCommand(HotkeyAction.SecondSuperweapon, HotkeyGroup.Game, 
				new Game.ConfigurableCommand(model.Superweapon2.Use, null));
		}
	}
}
