/*
 * Lets a nation start a defence with no chosen offender, allowed only while the nation has no
 * Activity and DefenseService permits it. While it has change subscribers it polls CanExecute on
 * every loop update and raises CanExecuteChanged only when the result flips. Polling starts when
 * the first distinct subscription is recorded and stops when the subscription list becomes empty.
 */
using System.Collections.Generic;
using Ralvevik.BlindTime.Update.Listeners;
using Ralvevik.BlindTime.Update.Managers;
using Ralvevik.BlindUtilities.DebugUtilities;
using Ralvevik.MVRP.Command;
using Evdarel.Nations;
using JetBrains.Annotations;
using Zenject;

namespace Evdarel.Rockets
{
        [UsedImplicitly]
        public sealed class QuickDefendCommand : Command, IValidatingCommand, IUpdateable
        {
                private readonly DefenseService _defenseService;
                private readonly INation _nation;
                private readonly DefenseService.DefenseInfo _defenseInfo;
                private readonly ILoopManager _loopManager;
                private readonly List<CommandChangeNotification> _canExecuteSubscriptions;

                /// <summary>
                /// Holds the last CanExecute result. It is set in the constructor and compared with
                /// the new result on each update.
                /// </summary>
                private bool _cashedCanExecute;
                public int UpdatePriority => 0;


                public QuickDefendCommand(INation nation, DefenseService defenseService, ILoopManager loopManager)
                {
                        _defenseService = defenseService.AssertNotNull();
                        _nation = nation.AssertNotNull();
                        _defenseInfo = new DefenseService.DefenseInfo();
                        _loopManager = loopManager.AssertNotNull();
                        // CanExecute reads only _nation, _defenseService and _defenseInfo, all of
                        // which are assigned above this line.
                        _cashedCanExecute = CanExecute();
                        _canExecuteSubscriptions = new List<CommandChangeNotification>();
                }


                public override bool CanExecute()
                {
                        // Because of short-circuiting, CanDefend is not called while the nation
                        // has an Activity, so _defenseInfo is not refreshed during that time.
                        return _nation.Activity == null && _defenseService.CanDefend(_nation, _defenseInfo);
                }


                protected override void ExecuteImpl()
                {
                        _defenseService.Defend(_nation, _defenseInfo);
                }


                public void OnUpdate(float deltaTime)
                {
                        var newCanExecute = CanExecute();
                        // Notification is sent only on a change, such as going from false to true
                        // when the nation's activity ends.
                        if (newCanExecute != _cashedCanExecute) NotifyCanExecuteChanged();
                        _cashedCanExecute = newCanExecute;
                }


                public void SubscribeToCanExecuteChanged(CommandChangeNotification subscription)
                {
                        CanExecuteChanged += subscription;
                        // The list holds each delegate once, and its count alone decides whether
                        // the command stays subscribed to the loop.
                        if (!_canExecuteSubscriptions.Contains(subscription))
                        {
                                _canExecuteSubscriptions.Add(subscription);
                                // Only the first distinct subscriber starts loop updates.
                                if (_canExecuteSubscriptions.Count == 1)
                                        _loopManager.Subscribe(this);
                        }
                }


                public void UnsubscribeFromCanExecuteChanged(CommandChangeNotification subscription)
                {
                        CanExecuteChanged -= subscription;
                        _canExecuteSubscriptions.Remove(subscription);

                        // Loop updates stop once no subscriptions remain in the list.
                        if (_canExecuteSubscriptions.Count == 0)
                                _loopManager.Unsubscribe(this);
                }

                [UsedImplicitly]
                public class Factory : PlaceholderFactory<INation, QuickDefendCommand> { }
        }
}
