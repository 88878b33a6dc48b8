/*
 * Stage actions run at a progress value through Prepare and Execute and can be awaited and
 * disposed; IStageView builds stages from a game action.
 */
using System;
using Evdarel.Rockets.ViewZombies;

namespace Evdarel.Stages
{
    public interface IStageAction : IViewZombie, IDisposable
    {
        float TriggerProgress { get; }
        void Prepare();
        void Execute();
    }
    
    public interface IStageView
    {
        void SetupStages(GameActions.IGameAction action);
    }
}
