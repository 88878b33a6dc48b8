/*
 * An empty class that BootstrapInstaller binds as a single instance; it declares no members, so
 * that registration is all it contributes.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Evdarel.Audio.Music;
using Evdarel.Data.PersistentData;
using Evdarel.Data.PersistentData.Migration;
using Evdarel.Game.Session;
using Evdarel.Progression;
using JetBrains.Annotations;
using UnityEngine;
using UniRx;

namespace Evdarel.Application
{
    [UsedImplicitly]
    public class MVRPZenjectTrick
    {

    }
}
