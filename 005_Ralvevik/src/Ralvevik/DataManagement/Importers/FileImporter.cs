/*
 * Reads a whole file into memory and decodes it to a string with the chosen encoding, UTF-8 by
 * default. Any exception while opening or reading is logged with its type and stack trace, and an
 * empty string is returned instead of throwing.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Evdarel.Utilities.Logging;

namespace Ralvevik.DataManagement.Importers
{
    public sealed class FileImporter : IDataImporter
    {
        private readonly Encoding _fileEncoding;

        public FileImporter()
        {
            _fileEncoding = Encoding.UTF8;
        }

        public FileImporter(Encoding fileEncoding)
        {
            _fileEncoding = fileEncoding;
        }

        public async Task<string> Import(string path) => await Import(path, CancellationToken.None);

        public async Task<string> Import(string path, CancellationToken cancellationToken)
        {
            try
            {
                using var sourceStream = File.OpenRead(path);
                var result = new byte[sourceStream.Length];

                // A cancellation raised here is caught by the general handler below, so a canceled
                // import also returns an empty string.
                await sourceStream.ReadAsync(result, 0, (int) sourceStream.Length, cancellationToken);

                return _fileEncoding.GetString(result);
            }
            catch (Exception e)
            {
                BlindLog.Error(
                    $"File in path {path} couldn't be read: {e.Message}.\nError type: {e.GetType()}\nStack Trace: {e.StackTrace}");
                return string.Empty;
            }
        }
    }
}
