/*
 * Abstract base for a bot's candidate action. It holds defense, offense and production scores, the
 * nation the action starts from, and its action type. Subclasses supply the command and its
 * parameter. Perform runs that command, and CompareTo ranks candidates by their Overall score.
 */
using System;
using Evdarel.Bots.Perception;
using Evdarel.GameActions;
using Evdarel.Nations;
using Ralvevik.MVRP.Command;
using JetBrains.Annotations;
using UnityEngine;

namespace Evdarel.Bots.Actions
{
    /// <summary>
    /// Represents possible action, which bot can execute.
    /// </summary>
    /// <typeparam name="TParam">Command parameter</typeparam>
    public abstract class BotPossibleAction<TParam> : IActionValuePerception
    {
        /// <summary>
        /// May be null; Perform then does nothing.
        /// </summary>
        [CanBeNull] public abstract ICommand<TParam> UnderlyingCommand { get; }

        public abstract TParam CommandParam { get; }
        /// <summary>
        /// Defaults to the plain sum of the three scores, e.g. 1 + 2 + 0.5 = 3.5; subclasses may
        /// override it.
        /// </summary>
        public virtual float Overall => Defense + Offense + Production;

        public float Defense { get; }
        public float Offense { get; }
        public float Production { get; }
        public GameActionType Type { get; }
        public INation Origin { get; }

        protected BotPossibleAction(float defense, float offense, float production, INation origin,
            GameActionType type)
        {
            Defense = defense;
            Offense = offense;
            Production = production;
            Origin = origin;
            Type = type;
        }

        public void Perform()
        {
            UnderlyingCommand?.Execute(CommandParam);
        }

        /// <summary>
        /// Ascending by Overall, so higher-valued actions sort last.
        /// </summary>
        public int CompareTo(IValuePerception other)
        {
            return Overall.CompareTo(other.Overall);
        }
    }
}
