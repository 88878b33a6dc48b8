/*
 * Zenject installer for globe input. It creates one shared FingersScript from a prefab and builds
 * the tap, pan and attack-confirm recognizers with their precedence rules. It binds the tap,
 * attack, rotation, zoom and UI inputs that consume them, along with the contextual settings
 * asset. It also picks which attack-indicator prefab each game-session state receives, and
 * supplies the modifier keys that count as multiselect.
 */
using Evdarel.Game.State;
using Evdarel.Hotkeys;
using Evdarel.Rockets;
using DigitalRubyShared;
using UnityEngine;
using Zenject;

namespace Evdarel.GlobeInput
{
    public sealed class InputInstaller : MonoInstaller
    {
        [SerializeField] private FingersScript          _fingersScriptPrefab;
        [SerializeField] private ContextualInputSettings _contextualInputSettings;

        [SerializeField] private GameObject _attackIndicator;
        [SerializeField] private GameObject _firstStrikeAttackIndicator;
        [SerializeField] private GameObject _outOfRangeAttackIndicator;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<HotkeyGroupController>().AsSingle();
            Container.BindInterfacesAndSelfTo<HotkeyMonitor>().AsSingle();

            // FromComponentInNewPrefab with AsSingle instantiates the prefab once, and every
            // consumer shares that FingersScript.
            Container.Bind<FingersScript>().FromComponentInNewPrefab(_fingersScriptPrefab).AsSingle();

            BindGestures();
            Container.BindInterfacesTo<TapGlobeInput>().AsSingle();
            Container.BindInterfacesTo<AttackGlobeInput>().AsSingle();
            Container.BindInterfacesTo<ContextualInputSettings>().FromInstance(_contextualInputSettings).AsSingle();
            // Rotation is driven by the PanGestureRecognizer instance bound in BindGestures.
            Container.BindInterfacesTo<FingersRotationInput<PanGestureRecognizer>>().AsSingle();
            Container.BindInterfacesTo<StandaloneZoomInput>().AsSingle();

            // One UIInput instance serves both the interface and the concrete type, so the code
            // that sets expectations and the code that reports clicks share its state.
            Container.Bind<IInput<UIOptionConstraint, string>, UIInput>().To<UIInput>().AsSingle();
            Container.Bind<CancelInputCommand>().AsSingle();

            // The three prefabs give three different IAttackIndicator objects, each chosen by the
            // class receiving the injection. The out-of-range prefab goes into
            // TemporaryAttackIndicator.
            Container.Bind<IAttackIndicator>().FromComponentInNewPrefab(_attackIndicator).AsCached()
                     .WhenInjectedInto(typeof(GameSessionSingleAttackState), typeof(GameSessionSuperweaponUseState));
            Container.Bind<IAttackIndicator>().FromComponentInNewPrefab(_firstStrikeAttackIndicator).AsCached()
                     .WhenInjectedInto<GameSessionFirstStrikeState>();
            Container.Bind<IAttackIndicator>().FromComponentInNewPrefab(_outOfRangeAttackIndicator).AsCached()
                     .WhenInjectedInto<TemporaryAttackIndicator>();
            // GameSessionSingleAttackState gets two indicators: the plain prefab, and this one
            // under the id "TemporaryAttackIndicator".
            Container.Bind<IAttackIndicator>().WithId("TemporaryAttackIndicator").To<TemporaryAttackIndicator>()
                     .AsSingle().WhenInjectedInto<GameSessionSingleAttackState>();
            // The Animation comes from a component beside the indicator being built.
            Container.Bind<Animation>().FromComponentSibling().WhenInjectedInto<IAttackIndicator>();
            
            // These keys are passed as the constructor argument that MultiselectReporter watches.
            Container.BindInterfacesAndSelfTo<MultiselectReporter>().AsSingle().WithArguments(new[]
            {
                KeyCode.LeftControl, 
                KeyCode.RightControl, 
                KeyCode.LeftShift,
                KeyCode.RightShift, 
                KeyCode.LeftCommand, 
                KeyCode.RightCommand,
            });
        }

        private void BindGestures()
        {
            var attackConfirmGestureRecognizer = new AttackConfirmGestureRecognizer();
            var tapGestureRecognizer           = new TapGestureRecognizer();
            var panGestureRecognizer           = new PanGestureRecognizer();

            // Tap and attack confirmation can only succeed once the pan has failed, so a drag over
            // the globe is not also read as a tap.
            attackConfirmGestureRecognizer.RequireGestureRecognizerToFail = panGestureRecognizer;
            tapGestureRecognizer.RequireGestureRecognizerToFail           = panGestureRecognizer;

            // Pan may run alongside any gesture. Tap and attack confirmation may also run
            // together, so one touch can feed both.
            panGestureRecognizer.AllowSimultaneousExecutionWithAllGestures();
            tapGestureRecognizer.AllowSimultaneousExecution(attackConfirmGestureRecognizer);

            // Bound by their concrete types, so each input asking for a given recognizer type
            // receives this same instance.
            Container.BindInstance(tapGestureRecognizer);
            Container.BindInstance(panGestureRecognizer);
            Container.BindInstance(attackConfirmGestureRecognizer);
        }
    }
}
