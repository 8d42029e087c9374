/*
 * Reads the pagination page number from the query string of an absolute URL.
 */
using Microsoft.AspNetCore.WebUtilities;
using System.Web;

namespace Components.Prinoria.Services
{
    public static class PaginationHelper
    {        
        /// <summary>
        /// A missing or non-numeric page value, such as ?page=abc, gives 1; any integer, including
        /// 0 or a negative number, is returned as it is.
        /// </summary>
        public static int GetCurrentPageFromQuery(string url)
        {
            var queryString = GetQueryString(url, "page");

            if (int.TryParse(queryString, out var value))
            {
                return value;
            }
            
            return 1;       
           
        }

        public static string GetQueryString(string url, string key)
        {
            // The Uri constructor throws on a relative URL such as /news?page=2.
            var uri = new Uri(url);
            return HttpUtility.ParseQueryString(uri.Query).Get(key);
           
        }

    }
}
