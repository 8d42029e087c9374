/*
 * Data shapes with no behaviour of their own: live statistics for each contact centre queue, the
 * backend's code-and-result envelope, and per-site chat and phone settings.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UmbracoWeb.Services.ContactModule;

public class Queue
{
    public int Id { get; set; }
    public string Description { get; set; }
    public int AgentsLoggedOn { get; set; }
    public int AgentsInPause { get; set; }
    public int WaitTimeMaxSeconds { get; set; }
    public int WaitTimeAverageSeconds { get; set; }
    public int QueueSize { get; set; }
    public int AgentsReady { get; set; }
    public int AgentsUnavailable { get; set; }
    public int CallsOfferedToday { get; set; }
    public int CallsAnsweredToday { get; set; }
    public int CallsAbandonedToday { get; set; }
}

/// <summary>
/// The contact centre backend's answer: a result code (0 is success) and its result, which for the queues is an array.
/// </summary>
public class PuzzelResponse
{
    [JsonPropertyName("code")]
    public int Code { get; set; }
    /// <summary>
    /// Kept as a raw JsonElement, so the envelope binds whatever the result holds, and the queue
    /// array has to be read from it in a second step.
    /// </summary>
    [JsonPropertyName("result")]
    public JsonElement Result { get; set; }
}

/// <summary>
/// Only auto-properties with no defaults, so each string stays null and each bool stays false
/// unless it is bound.
/// </summary>
public class Settings
{
    public bool PrioriteraChat { get; set; }
    public string CompanyUmbracoId { get; set; }
    public string ChatQueueKeyDefault { get; set; }
    public string ChatQueueIdDefault { get; set; }
    public string ChatPrinoriaConfigurationId { get; set; }
    public string ChatPrinoriaCompanyConfigurationId { get; set; }
    public string ChatQueueIdPrivate { get; set; }
    public string ChatQueueIdCompany { get; set; }
    public string PuzzelCustomerKey { get; set; }
    public bool ShowTelefonPuff { get; set; }
}
