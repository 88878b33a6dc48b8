namespace Evdarel.Data.PersistentData
{
    /// <summary>
    /// Marks a struct as one saved container that the persistence layer reads and writes.
    /// </summary>
    public interface IPersistentData
    {
    }
}
