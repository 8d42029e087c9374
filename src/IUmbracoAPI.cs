/*
 * Contract for a content API client: a host name, an async search by query, page and count, and
 * two lookups of form field data, each keyed by host name, form id and field id.
 */
using Components.Prinoria.Component;
using Components.Prinoria.Models.Umbraco.Forms;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

 public interface IUmbracoAPI
{
    string HostName { get; }

    Task<SearchResult> Search(string query, int page, int count, string hostName);

    Task<Field> GetCustomUmbracoFormsData(string hostName, Guid FormId, Guid FieldId);

    Task<Dictionary<object, string>> GetUmbracoFormsFieldSettingsData(string hostName, Guid FormId, Guid FieldId);
}
