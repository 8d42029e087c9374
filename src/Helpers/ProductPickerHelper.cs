using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria.Helpers
{
    /// <summary>
    /// Calls the sale system for the product start blocks: model search, offer start and the maintenance gate.
    /// </summary>
    public class ProductPickerHelper
    {
        private readonly HttpClient _httpClient;

        public ProductPickerHelper(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// The models of the sale process whose name matches the query; throws when the sale system cannot answer.
        /// </summary>
        public async Task<List<ObjectModel>> ModelSearch(string query, Uri modelSearchApiUrl, int salesprocessno)
        {
            var response = await _httpClient.GetAsync($"{modelSearchApiUrl}?query={Uri.EscapeDataString(query)}&salesprocessno={salesprocessno}");
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsAsync<List<ObjectModel>>() ?? new List<ObjectModel>();
        }

        /// <summary>
        /// Posts the answers to the offer start with the page's query appended, and hands back the sale system's answer.
        /// </summary>
        public async Task<HttpResponseMessage> PostData(Uri offerStartApiUrl, List<InputValue> inputs, NameValueCollection pageQuery)
        {
            var query = string.Join("&", pageQuery.AllKeys.Where(k => k != null)
                .SelectMany(k => pageQuery.GetValues(k).Select(v => $"{Uri.EscapeDataString(k)}={Uri.EscapeDataString(v)}")));
            return await _httpClient.PostAsJsonAsync(query == "" ? offerStartApiUrl.ToString() : $"{offerStartApiUrl}?{query}", inputs);
        }

        /// <summary>
        /// Asks whether sales of the process are closed; null when the sale system cannot be reached.
        /// </summary>
        public async Task<HttpResponseMessage> ClosedForMaintenance(Uri maintenanceApiUrl, string salesprocessno)
        {
            try
            {
                return await _httpClient.GetAsync(maintenanceApiUrl + $"/isclosed?closeWhat={Maintenance.CloseWhat.All}&purchProcess={salesprocessno}");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return null;
            }
        }
    }
}
