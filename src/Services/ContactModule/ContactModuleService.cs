/*
 * Reads live queue statistics from the service at AppAuthUrl and turns them into phone, chat and
 * callback data for the site. GetAllQueues is the one queue fetch, and GetPhoneQueue,
 * GetChatQueues and GetSolrerenChatQueue filter its result in memory; every call makes a fresh
 * request, so nothing is cached between calls. On the chat path,
 * CalculateAndStoreIndividualQueueTimes asks GetTimeData whether chat is open, turns each queue's
 * max wait into a message through StatusMessage and writes the results into the shared
 * PuzzelContext. The network methods catch and log their own failures and return null, false, an
 * empty string or an empty list, except GetTimeData, whose exceptions reach the caller through
 * CalculateAndStoreIndividualQueueTimes.
 */
using Components.Prinoria.Models.Umbraco;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Web;
using UmbracoWeb.Services.ContactModule;

namespace Components.Prinoria.Services.ContactModule
{
    public class ContactModuleService
    {
        /// <summary>
        /// Every catch block logs through this logger and appends the name reported by
        /// MethodBase.GetCurrentMethod to the message.
        /// </summary>
        readonly Microsoft.Extensions.Logging.ILogger<ContactModuleService> _logger;
        readonly HttpClient _httpClient;

        public ContactModuleService(Microsoft.Extensions.Logging.ILogger<ContactModuleService> logger, HttpClient httpClient)
        {
            _logger = logger;
            _httpClient = httpClient;
        }


        /// <summary>
        /// Builds one combined phone queue from the queues that have agents logged on and whose
        /// Description passes the exclusion filters. AgentsLoggedOn is the sum over those queues.
        /// WaitTimeMaxSeconds is the mean of only the positive max waits, truncated to int, so
        /// waits of 0, 120 and 301 give (120+301)/2 = 210.5, stored as 210. DefaultIfEmpty supplies
        /// one blank Queue so that Average still has an element when no queue has a positive wait.
        /// Returns null when GetAllQueues yields null or any step throws, for example on a null
        /// Description.
        /// </summary>
        public async Task<UmbracoWeb.Services.ContactModule.Queue> GetPhoneQueue(PuzzelData _puzzelData, CustomerType customerType = CustomerType.Private)
        {
            UmbracoWeb.Services.ContactModule.Queue queue = null;
            try
            {
                // Now fetch the Queue object from the API
                List<UmbracoWeb.Services.ContactModule.Queue> queues = await GetAllQueues(_puzzelData);
                if (queues != null)
                {
                    // Filter the response to only include queues that contain numbers
                    List<UmbracoWeb.Services.ContactModule.Queue> queuesFiltered = queues.Where(x => x.AgentsLoggedOn > 0
                        && !x.Description.Contains("Mail")
                        && !x.Description.Contains("Test")
                        && !x.Description.Contains("Chat")
                        && !x.Description.Contains("WebCallback")
                        && !x.Description.StartsWith("PT")
                        && !x.Description.StartsWith("PK")
                        && !x.Description.StartsWith("FB")
                        && !x.Description.StartsWith("ÅF")
                        && !x.Description.StartsWith("ICA")
                    ).ToList();

                    // This narrowing runs after the exclusion filter, so a company queue must pass
                    // both checks and also contain "FTG"; Private keeps every queue that passes
                    // the exclusion filter.
                    if (customerType == CustomerType.Company)
                        queuesFiltered = queuesFiltered.Where(x => x.Description.Contains("FTG")).ToList();

                    // Sum the agents from all relevant queues
                    queue = new UmbracoWeb.Services.ContactModule.Queue
                    {
                        AgentsLoggedOn = (int)queuesFiltered.Sum(x => x.AgentsLoggedOn),
                        WaitTimeMaxSeconds = (int)queuesFiltered.Where(x => x.WaitTimeMaxSeconds > 0).DefaultIfEmpty(new UmbracoWeb.Services.ContactModule.Queue()).Average(x => x.WaitTimeMaxSeconds)
                    };
                }

            }
            catch (System.Exception e)
            {
                // The failure is logged and swallowed, so the caller receives the null that queue
                // still holds.
                _logger.LogError(e, "Error when getting Phone Queue in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }

            return queue;
        }

        /// <summary>
        /// Returns the queues whose Id is in the fixed list below, in the order the service lists
        /// them. The result starts as an empty list and stays empty when GetAllQueues yields null
        /// or an exception is caught, so this method never returns null. customerType and queueId
        /// play no part in the selection.
        /// </summary>
        public async Task<List<UmbracoWeb.Services.ContactModule.Queue>> GetChatQueues(PuzzelData _puzzelData, CustomerType customerType = CustomerType.Private, int queueId = 0)
        {
            List<UmbracoWeb.Services.ContactModule.Queue> queue = new List<UmbracoWeb.Services.ContactModule.Queue>();
            try
            {
                // Now fetch the Queue object
                List<UmbracoWeb.Services.ContactModule.Queue> queues = await GetAllQueues(_puzzelData);
                if (queues != null)
                {
                    // Ids missing from the response are simply absent from the result, and a queue
                    // listed twice in the response is kept twice.
                    List<int> idList = new List<int>
                    {
                        39201, 38973, 42739, 42738, 42736, 42737
                    };

                    queue = queues.Where(x => idList.Contains(x.Id)).ToList();
                }
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "Error when getting Chat Queue in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }

            return queue;
        }

        /// <summary>
        /// Picks the queue with Id 76945. There are three outcomes: that queue when it is present;
        /// null, from FirstOrDefault, when the list lacks that Id; and the blank Queue from the
        /// initializer when GetAllQueues returns null or an exception is caught. Callers have to
        /// handle both null and a blank queue.
        /// </summary>
        public async Task<UmbracoWeb.Services.ContactModule.Queue> GetSolrerenChatQueue(PuzzelData _puzzelData, CustomerType customerType = CustomerType.Private, int queueId = 0)
        {
            UmbracoWeb.Services.ContactModule.Queue queue = new UmbracoWeb.Services.ContactModule.Queue();
            try
            {
                // Now fetch the Queue object
                List<UmbracoWeb.Services.ContactModule.Queue> queues = await GetAllQueues(_puzzelData);
                if (queues != null)
                    queue = queues.Where(x => x.Id == 76945).FirstOrDefault();
            }
            catch (System.Exception e)
            {
                _logger.LogError(e, "Error when getting Solreren Chat Queue in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }

            return queue;
        }

        /// <summary>
        /// Asks the service to place a callback to phoneNumber and returns true only when the
        /// response body starts with "OK". Company callers use PuzzelCallbackQueueKeyCompany
        /// instead of PuzzelCallbackQueueKey. The same parameters are sent both in the query string
        /// and as a form-encoded body. A response with no Content returns false without logging.
        /// Any other non-OK body becomes an exception, which the catch below logs, and the method
        /// again returns false.
        /// </summary>
        public async Task<bool> AddCallback(string phoneNumber, PuzzelData _puzzelData, CustomerType customerType = CustomerType.Private)
        {
            bool result = false;
            string callbackQueueKey = _puzzelData.PuzzelCallbackQueueKey;
            if (customerType == CustomerType.Company)
            {
                callbackQueueKey = _puzzelData.PuzzelCallbackQueueKeyCompany;
            }

            try
            {
                // Add request data to Dictionary
                Dictionary<string, string> data = new Dictionary<string, string>
                {
                    { "customerKey", _puzzelData.PuzzelCustomerKey },
                    { "accessPoint", _puzzelData.PuzzelAccessPoint },
                    { "ciqType", "CallAgentFirst" },
                    { "countryCode", "SE" },
                    { "queueKey", callbackQueueKey },
                    { "maxAttempts", "1" },
                    { "callbackNumber", phoneNumber }
                };

                // Convert dictionary to query string
                var query = HttpUtility.ParseQueryString(string.Empty);
                // Assigning through the indexer replaces a value rather than adding one, so each
                // key appears once; the collection's ToString then gives the URL-encoded query
                // used in urlWithQuery.
                foreach (var keyValuePair in data)
                {
                    query[keyValuePair.Key] = keyValuePair.Value;
                }

                using (var client = new HttpClient())
                {
                    // Add query parameters to URL
                    var urlWithQuery = $"{_puzzelData.AppAuthUrl}/Chat/addChatCallback?{query}";

                    // Create request body
                    var body = new FormUrlEncodedContent(data);

                    var response = await client.PostAsync(urlWithQuery, body);

                    if (response?.Content != null)
                    {
                        // The check is case-sensitive and anchored at the start, so a body such as
                        // "ok,..." or one with leading whitespace counts as a failure.
                        string? message = response.Content.ReadAsStringAsync().Result;
                        // The response should not contain "error", but instead start with OK followed by a "," the ID of the callback request and a "," and a word describing the request. Most common outcome is "queue" as is means it was added to the queue.
                        if (!string.IsNullOrEmpty(message) && message.StartsWith("OK"))
                        {
                            result = true;
                        }
                        else
                        {
                            // Throwing sends the failure through the catch below, so the body text
                            // reaches the log and result stays false.
                            throw new Exception("Error in Chat Callback response: " + message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in AddCallBack in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }
            return result;
        }

        /// <summary>
        /// Decides from the server's local clock whether a queue is staffed. Chat is open from
        /// 07:00 to 17:00 inclusive on any day of the week. Phone is open Monday to Thursday 07:30
        /// to 18:59:59, Friday 07:30 to 17:59:59 and Saturday 10:00 to 14:59:59. Sunday falls
        /// outside every branch and so is always closed. The upper bounds compare the full
        /// TimeOfDay, so 18:59:59.5 on a Tuesday already counts as closed.
        /// </summary>
        public bool IsQueueOpen(bool isChatQueue)
        {
            DateTime currentTime = DateTime.Now;

            if (isChatQueue)
            {
                // Swedish weekday names
                DateTimeFormatInfo swedishDateTimeFormat = new CultureInfo("sv-SV").DateTimeFormat;
                string currentWeekDay = currentTime.ToString("dddd", swedishDateTimeFormat)
                            .Replace("ö", "o")
                            .Replace("å", "a")
                            .Replace("ä", "a");

                DateTime rawOpeningTime = DateTime.Now;
                DateTime rawClosingTime = DateTime.Now;

                if (rawOpeningTime > new DateTime(1, 1, 1) && rawClosingTime > new DateTime(1, 1, 1))
                {
                    TimeSpan openingTime = new TimeSpan(7, 0, 0);
                    TimeSpan closingTime = new TimeSpan(17, 0, 0);

                    // Both ends are inclusive: exactly 17:00:00.000 is open, while 17:00:00.001 is
                    // closed.
                    if (currentTime.TimeOfDay >= openingTime && currentTime.TimeOfDay <= closingTime)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // Monday to Thursday
                if (currentTime.DayOfWeek >= DayOfWeek.Monday && currentTime.DayOfWeek <= DayOfWeek.Thursday)
                {
                    if (currentTime.TimeOfDay >= new TimeSpan(7, 30, 0) && currentTime.TimeOfDay <= new TimeSpan(18, 59, 59))
                    {
                        return true;
                    }
                }
                // Friday
                else if (currentTime.DayOfWeek == DayOfWeek.Friday)
                {
                    if (currentTime.TimeOfDay >= new TimeSpan(7, 30, 0) && currentTime.TimeOfDay <= new TimeSpan(17, 59, 59))
                    {
                        return true;
                    }
                }
                // Saturday
                else if (currentTime.DayOfWeek == DayOfWeek.Saturday)
                {
                    if (currentTime.TimeOfDay >= new TimeSpan(10, 0, 0) && currentTime.TimeOfDay <= new TimeSpan(14, 59, 59))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Requests chat properties for propertystring and returns the raw response body whatever
        /// the status code, so an error page comes back as text. Only an exception, such as a
        /// network failure, makes the method return the empty string.
        /// </summary>
        public async Task<string> GetProperties(string propertystring, PuzzelData _puzzelData)
        {
            string data = "";
            try
            {
                string appAuthUrl = _puzzelData.AppAuthUrl;
                string apiUrl = appAuthUrl + "/Chat/getChatProperties?propertyString=" + propertystring;
                using (var client = new HttpClient())
                {
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    var response = await client.GetAsync(apiUrl);
                    // Returns the response body as text.
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in GetProperties in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }
            return data;
        }

        /// <summary>
        /// Combines several queues into one estimate in seconds, weighted by queue size. For each
        /// queue the estimate is WaitTimeAverageSeconds × QueueSize ÷ agents that are neither
        /// paused nor unavailable, or WaitTimeMaxSeconds when no such agent remains. Example:
        /// average 60, size 4 and 2 effective agents gives 120, weighted to 480; a queue with no
        /// effective agents, max 300 and size 1 gives 300; the result is 780 ÷ 5 = 156. Queues of
        /// size 0 add nothing, and if every size is 0 the result is 0. A null list throws.
        /// </summary>
        public int CalculateEstimatedQueueTime(List<Queue> queues)
        {
            double totalEstimatedTime = 0;
            int totalQueueSize = 0;

            foreach (var queue in queues)
            {
                int effectiveAgents = queue.AgentsLoggedOn - (queue.AgentsInPause + queue.AgentsUnavailable); // Calculate effective agents

                double estimatedQueueTime;
                if (effectiveAgents > 0)
                {
                    // Casting to double first keeps the fraction: an average of 25, a size of 3
                    // and 2 agents give 37.5, where integer division would give 37.
                    estimatedQueueTime = (double)queue.WaitTimeAverageSeconds * queue.QueueSize / effectiveAgents;
                }
                else
                {
                    estimatedQueueTime = queue.WaitTimeMaxSeconds; // If there are no effective agents, use the maximum wait time 
                }

                totalEstimatedTime += estimatedQueueTime * queue.QueueSize; // Weight the estimated time by queue size
                totalQueueSize += queue.QueueSize;
            }

            // Calculate the overall estimated time
            double overallEstimatedTime = totalQueueSize > 0 ? totalEstimatedTime / totalQueueSize : 0;

            // Math.Round uses banker's rounding by default, so 156.5 becomes 156 and 157.5 becomes
            // 158.
            return (int)Math.Round(overallEstimatedTime);
        }

        /// <summary>
        /// For each queue, refreshes the open status from GetTimeData, builds a wait message from
        /// the queue's WaitTimeMaxSeconds and writes both into context through
        /// AssignQueueTimeToProperty. Chat counts as visible only when context.puzzelOpen, trimmed
        /// and lower-cased, equals "öppet". Exceptions from GetTimeData are not caught here, so one
        /// failed request stops the loop and leaves the queues handled before it already written.
        /// </summary>
        public async Task CalculateAndStoreIndividualQueueTimes(List<Queue> queues, PuzzelData puzzelSettings, PuzzelContext context)
        {
            foreach (var queue in queues)
            {
                int estimatedTime = CalculateIndividualQueueTime(queue);

                string Open = await GetTimeData(puzzelSettings.TimeKeys.Chat, puzzelSettings);

                // A null result keeps whatever puzzelOpen already holds in context, and the
                // visibility test below then reads that older value.
                if (Open != null)
                {
                    context.puzzelTimeOK = true;
                    context.puzzelOpen = Open;
                }

                MessageStatus ChatStatus = StatusMessage(queue.WaitTimeMaxSeconds);

                // IsChatVisible is rewritten for each queue, so after the loop it holds the value
                // set for the last one.
                AssignQueueTimeToProperty(queue, estimatedTime, context.puzzelOpen.ToLower().Trim() == "öppet", ChatStatus, context);
            }
        }

        /// <summary>
        /// Uses the same per-queue formula as CalculateEstimatedQueueTime but rounds each queue on
        /// its own: 3 effective agents, an average of 40 and a size of 5 give 40 × 5 ÷ 3 = 66.67,
        /// returned as 67. With no effective agents it returns WaitTimeMaxSeconds.
        /// </summary>
        private int CalculateIndividualQueueTime(Queue queue)
        {
            int effectiveAgents = queue.AgentsLoggedOn - (queue.AgentsInPause + queue.AgentsUnavailable);
            double estimatedQueueTime = queue.WaitTimeMaxSeconds; // Default to max wait time

            if (effectiveAgents > 0)
            {
                estimatedQueueTime = (double)queue.WaitTimeAverageSeconds * queue.QueueSize / effectiveAgents;
            }

            return (int)Math.Round(estimatedQueueTime);
        }

        /// <summary>
        /// Routes a queue's status into the context fields chosen by the first case-insensitive
        /// substring found in Description, tested in the order Bil, MC, Djur, Båt, Företag,
        /// Prinoria. A description that contains both "Bil" and "Prinoria" therefore lands in the
        /// Bil fields, and one that matches none updates only IsChatVisible. When the queue is
        /// closed, only the MaxWaitTime field changes, to defaultQueueClosedMessage, and the
        /// matching ChatStatus field keeps its previous value.
        /// </summary>
        private void AssignQueueTimeToProperty(Queue queue, int estimatedTime, bool isVisible, MessageStatus Status, PuzzelContext context)
        {
            context.IsChatVisible = isVisible;

            if (queue.Description.Contains("Bil", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusBil = Status.Status;
                    context.MaxWaitTimeBil = Status.Message;
                }
                else context.MaxWaitTimeBil = context.defaultQueueClosedMessage;
            }
            else if (queue.Description.Contains("MC", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusMC = Status.Status;
                    context.MaxWaitTimeMC = Status.Message;
                }
                else context.MaxWaitTimeMC = context.defaultQueueClosedMessage;
            }
            else if (queue.Description.Contains("Djur", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusDjur = Status.Status;
                    context.MaxWaitTimeDjur = Status.Message;
                }
                else context.MaxWaitTimeDjur = context.defaultQueueClosedMessage;
            }
            else if (queue.Description.Contains("Båt", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusBat = Status.Status;
                    context.MaxWaitTimeBat = Status.Message;
                }
                else context.MaxWaitTimeBat = context.defaultQueueClosedMessage;
            }
            else if (queue.Description.Contains("Företag", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusForetag = Status.Status;
                    context.MaxWaitTimeForetag = Status.Message;
                }
                else context.MaxWaitTimeForetag = context.defaultQueueClosedMessage;
            }
            else if (queue.Description.Contains("Prinoria", StringComparison.OrdinalIgnoreCase))
            {
                if (isVisible)
                {
                    context.ChatStatusPrivat = Status.Status;
                    context.MaxWaitTimePrivat = Status.Message;
                }
                else context.MaxWaitTimePrivat = context.defaultQueueClosedMessage;
            }
        }

        /// <summary>
        /// Fetches the open-status text for timeKey. Backslash-escaped quotes are removed first,
        /// then every remaining double quote, so a JSON string body such as "Öppet" comes back as
        /// Öppet. A non-success status throws HttpRequestException carrying the code and the reason
        /// phrase. Network errors are not caught here either, so they also reach the caller.
        /// </summary>
        public async Task<string> GetTimeData(string timeKey, PuzzelData chatSettings)
        {
            string appAuthUrl = chatSettings.AppAuthUrl;
            string apiUrl = $"{appAuthUrl}/Chat/getChatTimeData?customerKey={chatSettings.CustomerKey}&timeKey={timeKey}";

            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                var response = await client.GetAsync(apiUrl);

                if (response.IsSuccessStatusCode)
                {
                    string timeModuleResponse = await response.Content.ReadAsStringAsync();
                    try
                    {
                        // The escaped form has to go first; removing only plain quotes would leave
                        // stray backslashes in the text.
                        timeModuleResponse = timeModuleResponse.Replace("\\\"", "");
                        return timeModuleResponse.Replace("\"", "");
                    }
                    catch (JsonException jsonEx)
                    {
                        throw new HttpRequestException("JSON parsing error from Chat Time Data response: " + jsonEx.Message);
                    }
                }
                    
                throw new HttpRequestException($"Error response from Chat Time Data API: {(int)response.StatusCode} {response.ReasonPhrase}");                    
            }
        }

        /// <summary>
        /// Turns a max wait in seconds into a Swedish message and a status of "active" or "queue",
        /// with minutes floored. 0 seconds gives the no-wait text and 1 to 59 the under-a-minute
        /// text. 60 to 299 gives "Ungefär N minuter väntetid." with active, 300 to 899 the same
        /// text with queue, and 900 or more the over-15-minutes text with queue. For example, 754
        /// seconds floors to 12 minutes and returns queue. A negative input behaves like 1 to 59,
        /// since only exactly 0 selects the no-wait text.
        /// </summary>
        public MessageStatus StatusMessage(int waitTimeMaxSeconds)
        {
            int maxWaitTimeMinutes = 0;
            if (waitTimeMaxSeconds > 0)
            {
                // Convert seconds to minutes, rounding down (floored)
                maxWaitTimeMinutes = (int)Math.Floor((double)waitTimeMaxSeconds / 60);
            }
            else
                maxWaitTimeMinutes = 0;

            string waitString = $"Ungefär {maxWaitTimeMinutes} minuter väntetid.";

            string status = "active";

            if (maxWaitTimeMinutes < 1)
            {
                if (waitTimeMaxSeconds == 0)
                {
                    waitString = "Just nu är det ingen väntetid.";
                    status = "active";
                }
                else
                {
                    waitString = "Mindre än en minut väntetid.";
                    status = "active";
                }
            }
            else
            {
                if (maxWaitTimeMinutes < 5)
                {
                    status = "active";
                }
                else
                {
                    if (maxWaitTimeMinutes >= 15)
                        waitString = "Väntetiden är mer än 15 minuter.";

                    status = "queue";
                }
            }

            return new MessageStatus { Message = waitString, Status = status };
        }

        /// <summary>
        /// Downloads every queue with one GET to /Chat/getQueues and maps each element of the JSON
        /// Result array into a Queue. It returns null without logging when the body deserializes to
        /// null, when Code is non-zero or when Result is not an array. Any other failure, including
        /// a non-success status, invalid JSON or a missing or non-integer field in one element, is
        /// logged by the inner catch, rethrown, logged again by the outer catch and turned into
        /// null, so callers never see the exception.
        /// </summary>
        private async Task<List<UmbracoWeb.Services.ContactModule.Queue>> GetAllQueues(PuzzelData _puzzelData)
        {
            List<UmbracoWeb.Services.ContactModule.Queue> queue = null;
            try
            {
                string appAuthUrl = _puzzelData.AppAuthUrl;
                string apiUrl = appAuthUrl + "/Chat/getQueues";
                try
                {
                    using (var client = new HttpClient())
                    {
                        client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                        var response = await client.GetAsync(apiUrl);

                        if (response.IsSuccessStatusCode)
                        {
                            var json = await response.Content.ReadAsStringAsync();
                            var responseJson = JsonSerializer.Deserialize<UmbracoWeb.Services.ContactModule.PuzzelResponse>(json);                            

                            // Result is held as a JsonElement, so its kind is checked before
                            // EnumerateArray, which throws on anything other than an array.
                            if (responseJson != null && responseJson.Code == 0 && responseJson.Result.ValueKind == JsonValueKind.Array)
                                queue = responseJson.Result.EnumerateArray().Select(x => new UmbracoWeb.Services.ContactModule.Queue
                                {
                                    Id = x.GetProperty("id").GetInt32(),
                                    Description = x.GetProperty("description").GetString(),
                                    AgentsLoggedOn = x.GetProperty("agentsLoggedOn").GetInt32(),
                                    AgentsInPause = x.GetProperty("agentsInPause").GetInt32(),
                                    WaitTimeMaxSeconds = x.GetProperty("waitTimeMaxSeconds").GetInt32(),
                                    WaitTimeAverageSeconds = x.GetProperty("waitTimeAverageSeconds").GetInt32(),
                                    QueueSize = x.GetProperty("queueSize").GetInt32(),
                                    AgentsReady = x.GetProperty("agentsReady").GetInt32(),
                                    AgentsUnavailable = x.GetProperty("agentsUnavailable").GetInt32(),
                                    CallsOfferedToday = x.GetProperty("callsOfferedToday").GetInt32(),
                                    CallsAnsweredToday = x.GetProperty("callsAnsweredToday").GetInt32(),
                                    CallsAbandonedToday = x.GetProperty("callsAbandonedToday").GetInt32()
                                }).ToList();

                        }
                        else
                        {
                            _logger.LogInformation($"Error response when getting Queues from Chat Queue API: {(int)response.StatusCode} {response.ReasonPhrase}");
                            throw new HttpRequestException($"Error response when getting Queues from Chat Queue API: {(int)response.StatusCode} {response.ReasonPhrase}");
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error in GetAllQueues in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
                    throw;
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error in GetAllQueues in ContactModuleService#" + MethodBase.GetCurrentMethod().Name);
            }

            return queue;
        }

        /// <summary>
        /// Writes the general chat status into context and follows the same pattern as one branch
        /// of AssignQueueTimeToProperty: when hidden, only MaxWaitTimeChat changes, to
        /// defaultQueueClosedMessage, and ChatStatus keeps its previous value.
        /// </summary>
        public void ProcessChatResult(bool IsVisible, MessageStatus Status, PuzzelContext context)
        {
            context.IsChatVisible = IsVisible;
            if (IsVisible)
            {
                context.ChatStatus = Status.Status;
                context.MaxWaitTimeChat = Status.Message;
            }
            else
                context.MaxWaitTimeChat = context.defaultQueueClosedMessage;
        }

        /// <summary>
        /// Holds the fields of a time-rule result: the Ok flag, the error name and message, the
        /// exit and its description, the matched entry and the closed message. Each attribute fixes
        /// the JSON key to the exact capitalised name shown.
        /// </summary>
        public class TimeExit
        {
            [JsonPropertyName("Ok")]
            public bool Ok { get; set; }

            [JsonPropertyName("ErrorMessage")]
            public string ErrorMessage { get; set; }

            [JsonPropertyName("ErrorName")]
            public string ErrorName { get; set; }

            [JsonPropertyName("Exit")]
            public string Exit { get; set; }

            [JsonPropertyName("ExitDescription")]
            public string ExitDescription { get; set; }

            [JsonPropertyName("MatchedEntry")]
            public string MatchedEntry { get; set; }

            [JsonPropertyName("ClosedMessage")]
            public string ClosedMessage { get; set; }


        }

        /// <summary>
        /// Result of StatusMessage: Message is the wait text and Status is "active" or "queue".
        /// AssignQueueTimeToProperty and ProcessChatResult copy both values into the context.
        /// </summary>
        public class MessageStatus
        {
            public string Message { get; set; }

            public string Status { get; set; }
        }
    }

}
