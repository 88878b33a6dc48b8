/*
 * Works on countries by id: lookup, damage, stun for a duration, permanent blocking, and preparing
 * one for a nation or as a capital.
 */
namespace Evdarel.Countries
{
    public interface ICountryController
    {
        ICountry GetCountry(int id);
        void DealDamage(int id, float damage);
        ICountry PrepareForNation(int countryId, bool asCapital, int superpowerId);
        void StunCountry(int countryId, float duration);
        void BlockPermanently(int countryId);
    }
}
