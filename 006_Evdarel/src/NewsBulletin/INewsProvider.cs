/*
 * Fetches a page of news headlines asynchronously by offset, count and language code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evdarel.NewsBulletin
{
    public interface INewsProvider
    {
        Task<IReadOnlyList<NewsHeadline>> FetchHeadlines(int offset, int count, string languageCode);
    }
}
