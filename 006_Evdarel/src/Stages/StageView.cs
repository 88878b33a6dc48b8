/*
 * Runs a set of stage actions against the progress of a game action. Init injects container
 * dependencies into each stage action and creates the completion list. SetupStages prepares every
 * stage and registers one progress callback per stage, which records that stage's completion
 * stream and executes it. WaitForCompletion combines only the streams already recorded, so stages
 * whose callback has not fired are not waited on. Unzombify and OnDestroy forward to each stage.
 */
using System;
using System.Collections.Generic;
using Ralvevik.BlindUtilities.DebugUtilities;
using Evdarel.GameActions;
using Evdarel.Rockets.ViewZombies;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;
using Zenject;

namespace Evdarel.Stages
{
    public abstract class StageView : MonoBehaviour, IStageView
    {
        private IActionCallbacksInput _callbacksInput = null;
        private List<IObservable<Unit>> _completions = null;

        public IObservable<Unit> WaitForCompletion => Observable.WhenAll(_completions);

        protected abstract IReadOnlyList<IStageAction> StageActions { get; }


        [Inject]
        [UsedImplicitly]
        public void Init(IActionCallbacksInput callbacksInput, DiContainer container)
        {
            _callbacksInput = callbacksInput.AssertNotNull();
            container.AssertNotNull();
            _completions = new List<IObservable<Unit>>();

            for (var i = 0; i < StageActions.Count; i++)
            {
                // Runs each stage's Inject methods, such as DetachStage.Init, since stage actions
                // here are plain objects the container does not inject itself.
                container.Inject(StageActions[i]);
            }
        }


        public void SetupStages(IGameAction action)
        {
            // A null action returns early, leaving earlier completions and stage state untouched.
            if (action == null)
            {
                return;
            }

            // Clears streams from an earlier setup; the list comes from Init, which therefore must
            // run first.
            _completions.Clear();
            
            for (var i = 0; i < StageActions.Count; i++)
            {
                var stageAction = StageActions[i];
                stageAction.Prepare();
                // stageAction is declared inside the loop, so each callback captures its own stage
                // rather than the last one.
                _callbacksInput.AddCallback(action, stageAction.TriggerProgress, () =>
                {
                    _completions.Add(stageAction.WaitForCompletion);
                    stageAction.Execute();
                });
            }
        }


        public void Unzombify()
        {
            for (var i = 0; i < StageActions.Count; i++)
            {
                StageActions[i].Unzombify();
            }
        }


        public void OnDestroy()
        {
            for (var i = 0; i < StageActions.Count; i++)
            {
                StageActions[i].Dispose();
            }
        }
    }
}
