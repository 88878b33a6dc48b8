/*
 * Concrete EffectsTriggerBase component adding nothing to the base class.
 */
namespace Evdarel.Rockets.Effects {
  public sealed class OffenderEffectsTrigger : EffectsTriggerBase { }
}
