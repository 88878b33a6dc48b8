/*
 * Concrete EffectsTriggerBase component with no behaviour beyond its base.
 */
namespace Evdarel.Rockets.Effects {
  public sealed class SuperweaponEffectsTrigger : EffectsTriggerBase { }
}
