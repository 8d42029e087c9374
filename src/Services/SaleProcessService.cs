/*
 * Nested client that fetches a list of sale processes from a URL. It builds its own HttpClient and
 * hands it out through Get_httpClient, while GetSaleprocessesAsync uses whichever HttpClient the
 * caller passes in.
 */
using Newtonsoft.Json;
using System.Net.Http;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using WinsureLibrary.RestModels.Models;
using System.Threading.Tasks;
using System.Net.Http.Headers;

namespace Components.Prinoria.Services
{
    public static class SaleProcessService
    {
        public class ProductDataClient
        {
            private readonly HttpClient _httpClient;
            public ProductDataClient()
            {
                _httpClient = new HttpClient();
            }
            public HttpClient Get_httpClient()
            {
                return _httpClient;
            }
            /// <summary>
            /// The parameter has the same name as the field and hides it, so the request goes
            /// through the client that was passed in.
            /// </summary>
            public async Task<List<Saleprocess>> GetSaleprocessesAsync(HttpClient _httpClient, string WinsureProductApiUrl)
            {
                var response = await _httpClient.GetAsync(WinsureProductApiUrl); 
                // ReadAsAsync, from the Web API formatting extensions, deserializes the response
                // body into the list.
                return await response.Content.ReadAsAsync<List<Saleprocess>>();

            }
        }
    }
}
