/*
 * Single Initialize call that sets up countries.
 */
namespace Evdarel.Countries
{
    public interface ICountryInitialization
    {
        void Initialize();
    }
}
