/*
 * Serializable city model with an id and a settable destroyed flag.
 */
using Ralvevik.MVRP.Attributes;
using Ralvevik.MVRP.Model;

namespace Evdarel.Cities
{
    public interface ICity : ISerializableModel
    {
        int CityId { get; }

        [PutToStub]
        bool IsDestroyed { get; set; }
    }
}
