/*
 * Defines asynchronous loading of text from a path, with optional cancellation.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Ralvevik.DataManagement.Importers
{
    public interface IDataImporter
    {
        Task<string> Import(string path);
        Task<string> Import(string path, CancellationToken cancellationToken);
    }
}
