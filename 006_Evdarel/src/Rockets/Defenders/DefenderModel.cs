/*
 * Holds a defender's launch state (origin, interception point, trajectory easing, target, driving
 * game action, level and per-weapon data) and defines how each part is written and read back. The
 * injected constructor first chains to the lighter one, which sets up the action property, the
 * disposal of the action together with the model, and the data streams. It then copies the
 * initialization data and fills the serialization list. Setting Action keeps the CascadeDispose
 * hook on the current action only.
 */
using System;
using System.Collections.Generic;
using Ralvevik.MVRP.Model;
using Evdarel.Easings;
using Evdarel.GameActions;
using Evdarel.Rockets.Offenders;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Evdarel.Rockets.Defenders {
  [UsedImplicitly]
  public class DefenderModel : SerializableModel<DefenderModel>, IDefender {
    [Inject]
    public
        DefenderModel(
          int id, DefenderInitializationData initData, SerializationUtility serialization
        , OffenderPropertySerializationFactory offenderPropSerializationFactory
        , GameActionPropertySerializationFactory actionPropSerializationFactory, IDefendersRepository repository
        ) : this(id, initData) {
      // The chained constructor has already run by this point, so streams are registered before
      // these values are assigned.
      Origin = initData.Origin;
      InterceptionPoint = initData.InterceptionPoint;
      Trajectory = initData.Trajectory;
      Target = initData.Target;
      Action = initData.Action;
      StaticData = initData.StaticData;
      Level = initData.Level;

      // Each entry pairs a property name with a writer and a reader; StaticData is written as its
      // WeaponType only, and Level as the four bytes from BitConverter.
      SerializationStrategy.AddRange(new[] {
        new PropertySerialization(nameof(Origin), () => serialization.SerializeVector3(() => Origin)
      , c=> Origin = c.ReadVector3()), new PropertySerialization(
          nameof(InterceptionPoint), () => serialization.SerializeVector3(() => InterceptionPoint)
        , c=> InterceptionPoint = c.ReadVector3()), new PropertySerialization(
          nameof(Trajectory), () => Trajectory.Serialize(), c=> Trajectory = Easing.Deserialize(c)
        ), offenderPropSerializationFactory.Create(nameof(Target), () => Target, t => Target = t)
       , actionPropSerializationFactory.Create(nameof(Action), () => Action, a => Action = a)
       , new PropertySerialization(
          nameof(Level), () => BitConverter.GetBytes(Level), c=> Level = c.ReadInt()
        ), new PropertySerialization(
          nameof(StaticData), () => BitConverter.GetBytes((int)StaticData.Type), c =>
          {
            // For example a stored 3 is cast back to WeaponType and the repository supplies the
            // matching DefenderData, so reading depends on the repository knowing the saved type.
            var type = (WeaponType)c.ReadInt();
            StaticData = repository.GetDefenderData(type);
          })});
    }

    public Vector3 Origin { get; private set; }

    public Vector3 InterceptionPoint { get; private set; }

    public Easing Trajectory { get; private set; }

    public Offenders.IOffender Target { get; private set; }

    public IGameAction Action {
      get => _action.Value;
      set
      {
        // Unhook the old action first so a replaced action no longer triggers CascadeDispose;
        // assigning the same action again still leaves a single hook.
        if (_action.Value != null) {
          _action.Value.Disposing -= CascadeDispose;
        }

        _action.Value = value;

        if (_action.Value != null) {
          _action.Value.Disposing += CascadeDispose;
        }
      }
    }

    public int Level { get; private set; }

    public DefenderData StaticData { get; private set; }

    /// <summary>
    /// Initialized before any constructor body runs, so the injected constructor can append to it.
    /// </summary>
    protected sealed override List<PropertySerialization> SerializationStrategy { get; } =
      new List<PropertySerialization>();

    public DefenderModel(int id, DefenderInitializationData initData) : base(id) {
      _action = new SingleModelProperty<IGameAction>();
      // Disposing the model disposes its current action too; the null check covers a model whose
      // action was never set.
      Disposing += _ =>
      {
        Action?.Dispose();
      };
      RegisterDataStreams(this);
    }

    private readonly SingleModelProperty<IGameAction> _action;
  }
}
