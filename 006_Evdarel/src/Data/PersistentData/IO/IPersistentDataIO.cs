/*
 * Async byte storage keyed by container id, returning Result values; Status lists Ok, Error and
 * NotFound.
 */
using System.Threading.Tasks;
using Evdarel.AsyncLoading;

namespace Evdarel.Data.PersistentData.IO {
    public enum Status {
        Ok, Error, NotFound
    }
    
    public interface IPersistentDataIO
    {
        Task<Result<byte[]>> ReadDataAsync(string containerId);

        Task<Result> WriteDataAsync(string containerId, byte[] buffer);

        Task<Result> RemoveDataAsync(string containerId);
    }
}
