/*
 * Loads fixed gameplay and bot tuning values from the data repository once, in the constructor,
 * and exposes them as read-only properties. Each value comes from one Read by category and entry
 * name and is converted with GetInt or GetFloat, so later changes to repository data do not reach
 * an existing instance. Categories are passed exactly as written, including their leading space.
 */
using JetBrains.Annotations;
using Ralvevik.DataManagement;

namespace Evdarel.Data
{
    [UsedImplicitly]
    public class StaticData
    {
        public float DeconstructionTime { get; }
        public float ExpansionTime { get; }
        public int MaxSiloCapacity { get; }
        public int DefaultEnemiesCount { get; }
        public int MinEnemiesCount { get; }
        public int MaxEnemiesCount { get; }
        public float CapitalHealthMultiplier { get; }
        public float DestroyedHealthPenalty { get; }
        public int BotsAPM { get; }
        public int BotsHardcoreAPM { get; }
        public int BotsPPM { get; }
        public float RatioOfDestructionCausingBotToSurrender { get; }
        public float RatioOfLeaderSizeCausingBotToSurrender { get; }
        public float EarlyGameLength { get; }
        public float RatioOfSizeReductionCausingBotToSurrender { get; }
        public int MinAggressiveFirstStrikeRockets { get; }
        public int MinDefensiveFirstStrikeRockets { get; }
        public int FirstStrikeThreshold { get; }
        public float FirstStrikeCooldown { get; }

        public float CommonSenseMinNations { get; }

        public StaticData(IDataRepositoryReader dataReader)
        {
            // Each record is read and converted right away, so one local variable can be reused
            // for every entry.
            DataRecord record = dataReader.Read(" Construction", "Deconstruction Time");
            DeconstructionTime = record.GetFloat();
            
            record = dataReader.Read(" Superpowers", "Expansion Time");
            ExpansionTime = record.GetFloat();
            
            record = dataReader.Read(" Superpowers", "Default Enemy Superpowers");
            DefaultEnemiesCount = record.GetInt();
            record = dataReader.Read(" Superpowers", "Min Enemies Count");
            MinEnemiesCount = record.GetInt();
            record = dataReader.Read(" Superpowers", "Max Enemies Count");
            MaxEnemiesCount = record.GetInt();
            
            // FirstStrikeThreshold is filled from the Superpowers entry FirstStrikeMinRockets,
            // while the cooldown comes from the Abilities category.
            record = dataReader.Read(" Superpowers", "FirstStrikeMinRockets");
            FirstStrikeThreshold = record.GetInt();
            record = dataReader.Read(" Abilities", "First Strike Cooldown");
            FirstStrikeCooldown = record.GetFloat();

            // Nation limits and hitpoint modifiers; the silo capacity is an integer, while the
            // capital multiplier and destroyed penalty are floats.
            record = dataReader.Read(" Nations", "Max Silo Capacity");
            MaxSiloCapacity = record.GetInt();
            record = dataReader.Read(" Nations", "Capital Hitpoints Multiplier");
            CapitalHealthMultiplier = record.GetFloat();
            record = dataReader.Read(" Nations", "Destroyed Hitpoints Penalty");
            DestroyedHealthPenalty = record.GetFloat();
            
            // Bot tuning: action and perception rates are integers per minute, with a separate
            // action rate for hardcore games.
            record = dataReader.Read(" Bots", "Actions Per Minute");
            BotsAPM = record.GetInt();
            record = dataReader.Read(" Bots", "Hardcore Actions Per Minute");
            BotsHardcoreAPM = record.GetInt();
            record = dataReader.Read(" Bots", "Perceptions Per Minute");
            BotsPPM = record.GetInt();
            // The three surrender ratios come from entries named differently from their
            // properties; the leader ratio is read from the strength-of-leader entry.
            record = dataReader.Read(" Bots", "Ratio Destruction Causing Surrender");
            RatioOfDestructionCausingBotToSurrender = record.GetFloat();
            record = dataReader.Read(" Bots", "Ratio Size Reduction Causing Surrender");
            RatioOfSizeReductionCausingBotToSurrender = record.GetFloat();
            record = dataReader.Read(" Bots", "Ratio Strength Of Leader Causing Surrender");
            RatioOfLeaderSizeCausingBotToSurrender = record.GetFloat();
            record = dataReader.Read(" Bots", "Early Game Length");
            EarlyGameLength = record.GetFloat();
            // The defensive and aggressive minimums are read in the reverse order of their
            // declarations, which has no effect because each read stands alone.
            record = dataReader.Read(" Bots", "Min Defensive First Strike Rockets");
            MinDefensiveFirstStrikeRockets = record.GetInt();
            record = dataReader.Read(" Bots", "Min Aggressive First Strike Rockets");
            MinAggressiveFirstStrikeRockets = record.GetInt();
            record = dataReader.Read(" Bots", "Common Sense Min Nations");
            CommonSenseMinNations = record.GetFloat();
        }
    }
}
