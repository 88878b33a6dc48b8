/*
 * Connects the session config model to the superpower and superweapon selection windows and to the
 * selection camera. BindDataSourceImpl subscribes to the model's named properties and collections,
 * forwards each change to the views, and adds every subscription to Subscriptions. It then pushes
 * the current superweapon slots to the UI once and hooks a handler that re-applies the selected
 * superpower when the selection window finishes its enter transition. DisposeImpl unhooks that
 * handler after the base disposal. The one-argument constructor sets only the model and leaves the
 * view fields null.
 */
#region

using System;
using System.Linq;
using Ralvevik.MVRP.Presenter;
using Evdarel.MelbeLor.MenuCamera;
using Evdarel.Game.WindowControllers;
using Evdarel.Superweapons;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiImplementation.Windows.MainMenu;
using Evdarel.Utilities.Logging;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using ICameraController = Evdarel.MelbeLor.ICameraController;
using SuperpowerSelectionWindow = Evdarel.Superpowers.View.SuperpowerSelectionWindow;
using WeaponType = Evdarel.Rockets.WeaponType;

#endregion

namespace Evdarel.Game.Session
{
    [UsedImplicitly]
    public class GameSessionConfigReactivePresenter : ReactivePresenter<GameSessionConfigModel>
    {
        private readonly SuperpowerSelectionWindow _superpowerSelectionWindow;
        private readonly SuperpowerSelectionCamera _cameraBehaviour;
        private readonly SuperweaponSelectionWindow _superweaponSelectionWindow;
        private readonly SuperpowerSelectionDisplayInfo _superpowerSelectionDisplayInfo;
        private Action<UiSystem.BaseTypes.IUiController> _enterTransitionHandler;

        [Inject]
        public GameSessionConfigReactivePresenter(GameSessionConfigModel model,
            SuperpowerSelectionWindow superpowerSelectionWindow, SuperweaponSelectionWindow superweaponSelectionWindow,
            SuperpowerSelectionController superpowerSelectionController, MainMenuWindow mainMenuWidow,
            SuperpowerSelectionCamera camera, SuperpowerSelectionDisplayInfo superpowerSelectionDisplayInfo,
            Superpowers.ISuperpowersReader superpowersReader, ICameraController cameraController) : base(model)
        {
            _superpowerSelectionDisplayInfo = superpowerSelectionDisplayInfo;
            _superpowerSelectionWindow = BlindAssertions.AssertNotNull(superpowerSelectionWindow);
            _superweaponSelectionWindow = BlindAssertions.AssertNotNull(superweaponSelectionWindow);
            _cameraBehaviour = BlindAssertions.AssertNotNull(camera);
        }

        public GameSessionConfigReactivePresenter(GameSessionConfigModel model) : base(model)
        {
        }

        protected override void BindDataSourceImpl(GameSessionConfigModel model)
        {
            // The window reacts to every emission of SelectedSuperpower, including the first.
            model.GetProperty<int>(nameof(model.SelectedSuperpower))
                .Subscribe(UpdateSelectedSuperpower)
                .AddTo(Subscriptions);

            // Skip(1) drops the first emission, so the camera moves only on later selections while
            // the window still shows the initial one.
            model.GetProperty<int>(nameof(model.SelectedSuperpower)).Skip(1).Subscribe(superpowerId =>
                {
                    _cameraBehaviour.OnSuperpowerSelected(superpowerId);
                })
                .AddTo(Subscriptions);

            model.GetProperty<int>(nameof(model.EnemiesCount)).Subscribe(count =>
            {
                _superpowerSelectionWindow.UpdateCurrentEnemiesCount(count);
            }).AddTo(Subscriptions);

            // Only replace events are observed, since bonus research is edited slot by slot. The
            // superpower used is the model's value at the time of the event, not at bind time.
            model.GetCollection<int>(nameof(model.BonusResearch)).ObserveReplace().Subscribe(evt =>
                {
                    OnBonusResearchUpdated(model.SelectedSuperpower, evt);
                })
                .AddTo(Subscriptions);

            model.GetProperty<bool>(nameof(model.HardcoreMode)).Subscribe(isHardcore =>
            {
                _superpowerSelectionWindow.OnHardcoreModeChanged(isHardcore);
            }).AddTo(Subscriptions);

            // Two replace subscriptions follow: one redraws the changed slot and one refreshes
            // both toggles from slots 0 and 1. SelectedSuperweapons must therefore hold at least
            // two entries.
            var selectedSuperweapons = model.GetCollection<WeaponType>(nameof(model.SelectedSuperweapons));

            selectedSuperweapons.ObserveReplace().Subscribe(evt =>
                {
                    UpdateSuperweaponSlot(evt.Index, evt.NewValue);
                })
                .AddTo(Subscriptions);

            selectedSuperweapons.ObserveReplace().Subscribe(evt =>
                {
                    _superweaponSelectionWindow.UpdateToggles(selectedSuperweapons[0], selectedSuperweapons[1]);
                })
                .AddTo(Subscriptions);

            // Init superweapon slot UI if restored from saved game 
            for (var i = 0; i < selectedSuperweapons.Count; i++)
            {
                UpdateSuperweaponSlot(i, selectedSuperweapons[i]);
            }

            // This initial toggle refresh also assumes two slots. Replace events are not raised
            // for values already present at bind time.
            _superweaponSelectionWindow.UpdateToggles(selectedSuperweapons[0], selectedSuperweapons[1]);
             
            // The delegate is kept in a field so DisposeImpl can unsubscribe the same instance.
            _enterTransitionHandler = (a) => { UpdateSelectedSuperpower(model.SelectedSuperpower); };
            
            _superpowerSelectionWindow.NotifyEnterTransitionFinished += _enterTransitionHandler;
        }
        

        /// <summary>
        /// WeaponType.None marks an empty slot, which is cleared instead of loaded.
        /// </summary>
        private void UpdateSuperweaponSlot(int index, WeaponType weaponType)
        {
            if (weaponType == WeaponType.None)
            {
                _superweaponSelectionWindow.ClearSuperweaponSlot(index);
            }
            else
            {
                _superweaponSelectionWindow.LoadSuperweaponUi(index, weaponType);
            }
        }

        private void UpdateSelectedSuperpower(int superpowerId)
        {
             
            var item = _superpowerSelectionDisplayInfo.GetBySuperpowerId(superpowerId);
            _superpowerSelectionWindow.OnSelectedSuperpowerChanged(item, _superpowerSelectionDisplayInfo.Items);
        }

        private void OnBonusResearchUpdated(int superpowerId, UniRx.CollectionReplaceEvent<int> evt)
        {
            var item = _superpowerSelectionDisplayInfo.GetBySuperpowerId(superpowerId);
            // evt.Index indexes both the model's BonusResearch and the item's ResearchLevels, so
            // the two must line up slot for slot.
            _superpowerSelectionWindow.UpdateBonusResearch(evt.Index, item.ResearchLevels[evt.Index], evt.NewValue);
        }

        protected override void DisposeImpl()
        {
            base.DisposeImpl();
            _superpowerSelectionWindow.NotifyEnterTransitionFinished -= _enterTransitionHandler;
        }
    }
}
