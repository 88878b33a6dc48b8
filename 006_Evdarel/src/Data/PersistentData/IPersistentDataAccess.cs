/*
 * Typed read and write of one struct. Because TData must be a struct, Read returns a copy, and
 * changes to it must be written back.
 */
using System;

namespace Evdarel.Data.PersistentData
{
    public interface IPersistentDataAccess<TData> where TData : struct, IPersistentData
    {
        event Action<string> DataUpdated;
        
        TData Read();

        void Write(TData newData);

        void WriteImmediate(TData newData);

        void Clear();
    }
}
