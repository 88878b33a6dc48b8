/*
 * Stores each persistent data container as one file named containerId.fs in a data directory,
 * which the constructor creates if it is missing. Reads and writes run the blocking File calls on
 * the thread pool. Failures are returned as Result values holding the caught exception instead of
 * being thrown. A missing file is reported with NotFound status.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Evdarel.AsyncLoading;
using Ralvevik.BlindUtilities.DebugUtilities;
using JetBrains.Annotations;

namespace Evdarel.Data.PersistentData.IO
{
    [UsedImplicitly]
    public sealed class FileIO : IPersistentDataIO
    {
        private const string FILE_EXTENSION = "fs";
        private readonly string _dataDirectory;

        public FileIO(string dataDirectory)
        {
            _dataDirectory = dataDirectory.AssertNotNull();
            
            if (!Directory.Exists(_dataDirectory))
                Directory.CreateDirectory(_dataDirectory);
        }

        public Task<Result<byte[]>> ReadDataAsync(string containerId)
        {
            var fileName = GetFileName(containerId);

            // The NotFound case returns an already completed task; only an existing file is read
            // on a worker thread.
            return File.Exists(fileName)
                ? Task.Run(ReadFile)
                : Task.FromResult(new Result<byte[]>(Status.NotFound, null));

            Result<byte[]> ReadFile()
            {
                try
                {
                    return Result<byte[]>.CreateOk(File.ReadAllBytes(fileName));
                }
                catch (Exception e)
                {
                    return new Result<byte[]>(e);
                }
            }
        }

        public Task<Result> WriteDataAsync(string containerId, byte[] buffer) => Task.Run(()=> WriteData(containerId, buffer));

        /// <summary>
        /// Synchronous write, also used by the async wrapper; File.WriteAllBytes creates or
        /// overwrites the whole file.
        /// </summary>
        public Result WriteData(string containerId, byte[] buffer)
        {
            var fileName = GetFileName(containerId);

            try
            {
                File.WriteAllBytes(fileName, buffer);
                return Result.CreateOk();
            }
            catch (Exception e)
            {
                return new Result(e);
            }
        }

        /// <summary>
        /// Despite the Task return type, deletion runs synchronously on the caller's thread, and
        /// the result is wrapped in a completed task.
        /// </summary>
        public Task<Result> RemoveDataAsync(string containerId)
        {
            var fileName = GetFileName(containerId);
            if (!File.Exists(fileName)) return Task.FromResult(new Result(Status.NotFound));

            Result result;
            try
            {
                File.Delete(fileName);
                result = Result.CreateOk();
            }
            catch (Exception e)
            {
                result = new Result(e);
            }

            return Task.FromResult(result);
        }

        private string GetFileName(string containerId) => Path.Combine(_dataDirectory, $"{containerId}.{FILE_EXTENSION}");
    }
}
