/*
 * Converts persistent data to and from bytes; reading needs the target type, because the return
 * type is only an interface.
 */
using System;

namespace Evdarel.Data.PersistentData.Converters
{
    public interface IPersistentDataConverter
    {
        byte[] ConvertToBytes(IPersistentData data);
        IPersistentData ConvertFromBytes(byte[] buffer, Type dataType);
    }
}
