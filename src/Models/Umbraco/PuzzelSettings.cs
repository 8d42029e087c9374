/*
 * Reads the PuzzelData configuration section once, in the PuzzelSettings constructor, and copies
 * its strings into the public puzzelData object that callers read afterwards. TimeKeys is created
 * only when a TimeKeys child exists. Every other key is read unconditionally, so a missing key
 * leaves its property null instead of failing. PuzzelData and TimeKeys are plain string holders
 * with no parsing or validation.
 */
using Microsoft.Extensions.Configuration;

namespace Components.Prinoria.Models.Umbraco
{
    public class PuzzelSettings
    {
        private readonly IConfiguration _configuration;
        public PuzzelData puzzelData = new PuzzelData();
        private readonly IConfigurationSection configurationSection;
        /// <summary>
        /// Reads everything eagerly, so later configuration reloads are not reflected in
        /// puzzelData.
        /// </summary>
        public PuzzelSettings(IConfiguration configuration)
        {
            _configuration = configuration;
            // Expected layout: PuzzelData holds a TimeKeys subsection, PrinoriaChat and SolrerenChat
            // subsections (each with QueueKey and ConfigId), and the flat keys read below.
            configurationSection = _configuration.GetSection("PuzzelData");
            // The == match is case-sensitive, unlike GetSection, so a child named timeKeys is not
            // found. FirstOrDefault then gives null and the block below is skipped.
            var timeKeys = configurationSection.GetChildren().Where(k => k.Key == "TimeKeys").FirstOrDefault();
            if (timeKeys != null)

            {
                // Each Value is null when its key is absent or when the key has children of its
                // own.
                var timeKeysObj = new TimeKeys
                {
                    Chat = timeKeys.GetSection("Chat").Value,
                    ChatSolreren = timeKeys.GetSection("ChatSolreren").Value,
                    PrivatTelephone = timeKeys.GetSection("PrivatTelephone").Value,
                    CompanyTelephone = timeKeys.GetSection("CompanyTelephone").Value,
                };

                puzzelData.TimeKeys = timeKeysObj;
            }

            // GetSection returns an empty section rather than null when PrinoriaChat is missing,
            // so the reads below give null instead of throwing.
            var prinoriaCnfg = configurationSection.GetSection("PrinoriaChat");
            puzzelData.QueueKeyPrinoria = prinoriaCnfg.GetValue<string>("QueueKey");
            puzzelData.ConfigIdPrinoria = prinoriaCnfg.GetValue<string>("ConfigId");

            var solrerenCnfg = configurationSection.GetSection("SolrerenChat");
            puzzelData.QueueKeySolreren = solrerenCnfg.GetValue<string>("QueueKey");
            puzzelData.ConfigIdSolreren = solrerenCnfg.GetValue<string>("ConfigId");
            // The keys from here on sit directly under PuzzelData rather than in a subsection.
            puzzelData.CustomerKey = configurationSection.GetValue<string>("CustomerKey");
            
            puzzelData.PuzzelUsername = configurationSection.GetValue<string>("PuzzelUsername");
            puzzelData.PuzzelPassword = configurationSection.GetValue<string>("PuzzelPassword");
            puzzelData.PuzzelCustomerKey = configurationSection.GetValue<string>("PuzzelCustomerKey");
            puzzelData.PuzzelAccessPoint = configurationSection.GetValue<string>("PuzzelAccessPoint");
            puzzelData.PuzzelCallbackQueueKey = configurationSection.GetValue<string>("PuzzelCallbackQueueKey");
            puzzelData.PuzzelCallbackQueueKeyCompany = configurationSection.GetValue<string>("PuzzelCallbackQueueKeyCompany");
            puzzelData.PuzzelChatVisualQueueId = configurationSection.GetValue<string>("PuzzelChatVisualQueueId");
            puzzelData.PuzzelChatVisualQueueIdCompany = configurationSection.GetValue<string>("PuzzelChatVisualQueueIdCompany");
            puzzelData.CacheKey = configurationSection.GetValue<string>("CacheKey");
            puzzelData.AppAuthUrl = configurationSection.GetValue<string>("AppAuthUrl");

        }
    }

    public class PuzzelData
    {
        public TimeKeys TimeKeys { get; set; }
        public string CustomerKey { get; set; }
        public string QueueKeyPrinoria { get; set; }
        public string ConfigIdPrinoria { get; set; }
        public string QueueKeySolreren { get; set; }
        public string ConfigIdSolreren { get; set; }
        public string PuzzelUsername { get; set; }
        public string PuzzelPassword { get; set; }
        public string PuzzelCustomerKey { get; set; }
        public string PuzzelAccessPoint { get; set; }
        public string PuzzelCallbackQueueKey { get; set; }
        public string PuzzelCallbackQueueKeyCompany { get; set; }
        public string PuzzelChatVisualQueueId { get; set; }
        public string PuzzelChatVisualQueueIdCompany { get; set; }
        public string CacheKey { get; set; }
        public string AppAuthUrl { get; set; }
    }

    public class TimeKeys
    {
        public string Chat { get; set; }
        public string ChatSolreren { get; set; }
        public string PrivatTelephone { get; set; }
        public string CompanyTelephone { get; set; }
    }

}
