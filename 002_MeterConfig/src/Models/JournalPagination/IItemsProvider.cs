/*
 * Paging source contract: a total item count, and a range fetched by start index and count.
 */
using System.Collections.Generic;

namespace Meter_Config.Models.Journals.Shared
{
    public interface IItemsProvider<T>
    {
        int FetchCount();

        IList<T> FetchRange(int startIndex, int count);
    }
}
