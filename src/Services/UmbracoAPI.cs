/*
 * Calls CMS search and custom forms-data endpoints through one static HttpClient. Each public
 * method builds its URL from its own hostName argument, not from the HostName property, sends it
 * through SendGetRequest and deserializes the body. Any exception, including one caused by a null
 * response from SendGetRequest, makes the method return null.
 */
using Components.Prinoria.Component;
using Components.Prinoria.Models.Umbraco;
using Components.Prinoria.Models.Umbraco.Forms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Web;

namespace Components.Prinoria.Services
{
    public class UmbracoAPI : IUmbracoAPI
    {
        /// <summary>
        /// The only constructor overwrites this initial value with its argument, even when that is
        /// null.
        /// </summary>
        public string HostName { get; } = "insurance.example";

        private static readonly HttpClient SharedHttpClient = new HttpClient();

        public UmbracoAPI(string hostName)
        {
            HostName = hostName;
        }

        /// <summary>
        /// Returns null instead of throwing when sending fails; the caller then throws on
        /// response.Content and its own catch returns null.
        /// </summary>
        private static async System.Threading.Tasks.Task<HttpResponseMessage> SendGetRequest(Uri RequestUri)
        {
            try
            {
                var req = new HttpRequestMessage();
                req.RequestUri = RequestUri;
                req.Method = HttpMethod.Get;
                return await SharedHttpClient.SendAsync(req);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public async System.Threading.Tasks.Task<SearchResult> Search(string query, int page, int count, string hostName)
        {
            try
            {
                var response = await SendGetRequest(new Uri($"{hostName}/search/api/{Uri.EscapeDataString(query)}/{page}/{count}"));
                return await response.Content.ReadAsAsync<SearchResult>();
            }
            catch
            {
                return null;
            }
        }

        public async System.Threading.Tasks.Task<Field> GetCustomUmbracoFormsData(string hostName, Guid FormId, Guid FieldId)
        {
            try
            {
                var result = await SendGetRequest(new Uri($"{hostName}/customformsdata/api/{FormId}/{FieldId}"));
                return await result.Content.ReadAsAsync<Field>();
            }
            catch
            {
                return null;
            }
        }

        public async System.Threading.Tasks.Task<Dictionary<object, string>> GetUmbracoFormsFieldSettingsData(string hostName, Guid FormId, Guid FieldId)
        {
            try
            {
                // Same URL as GetCustomUmbracoFormsData; only the type the body is read into
                // differs.
                var result = await SendGetRequest(new Uri($"{hostName}/customformsdata/api/{FormId}/{FieldId}"));
                return await result.Content.ReadAsAsync<Dictionary<object, string>>();
            }
            catch
            {
                return null;
            }
        }
    }
}
