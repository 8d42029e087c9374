/*
 * A List<T> that holds one 1-based page of a larger sequence, along with the page number and total
 * page count that previous and next links need.
 */
namespace Components.Prinoria.Services
{
    public class PaginatedList<T> : List<T>
    {
        public int PageIndex { get; set; }
        public int TotalPages { get; set; }

        public PaginatedList(List<T> items, int count, int pageIndex, int pageSize)
        {
            PageIndex = pageIndex;
            // Rounds up so that a partial last page counts: 23 items at 10 per page give 3 pages,
            // and 0 items give 0 pages.
            TotalPages = (int)Math.Ceiling(count / (double)pageSize);

            this.AddRange(items);
        }

        public bool HasPreviousPage => PageIndex > 1;

        public bool HasNextPage => PageIndex < TotalPages;

        public static PaginatedList<T> Create(IEnumerable<T> source, int pageIndex, int pageSize)
        {
            var count = source.Count();
            // Count and Skip each enumerate source, so a lazy query runs twice. A page of 0 or
            // below gives Skip a negative count, which skips nothing, so the first page is
            // returned.
            var items = source.Skip((pageIndex -1) * pageSize).Take(pageSize).ToList();

            return new PaginatedList<T>(items, count, pageIndex, pageSize);
        }

        /// <summary>
        /// Returns null rather than an empty page when the list is null or empty.
        /// </summary>
        public static PaginatedList<T> CurrentPageFromQueryString(IEnumerable<T> list, int pageSize, string url)
        {
            if (list != null && list.Any())
            {
                var currentPage = PaginationHelper.GetCurrentPageFromQuery(url);
                return PaginatedList<T>.Create(list, currentPage, pageSize);
            }

            return null;

        }

    }

}
