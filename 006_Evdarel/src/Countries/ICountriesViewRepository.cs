namespace Evdarel.Countries
{
    /// <summary>
    /// Looks up the globe tile view for a country graph node.
    /// </summary>
    public interface ICountriesViewRepository
    {
        TileView GetViewForCountry(int graphId); 
    }
}
