/*
 * Disposable attack command taking a Vector3 target and exposing the selected offender data.
 */
using Ralvevik.MVRP.Command;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;
using UnityEngine;

namespace Evdarel.Rockets
{
    public interface IAttackCommand : IActionCommand<Vector3>, System.IDisposable
    {
        OffenderData SelectedOffenderData { get; }
    }
}
