/*
 * Mutable state for the contact module: a time flag, an open-state string, chat visibility, and a
 * chat status string for each queue that defaults to "off". It also holds a wait-time string for
 * each queue and phone line. Every wait time starts as the same placeholder text held in
 * defaultQueueMessage, and defaultQueueClosedMessage keeps a separate closed-state text.
 */
namespace Components.Prinoria.Services.ContactModule
{
    public class PuzzelContext
    {
         public bool puzzelTimeOK { get; set; } = false;
        public string puzzelOpen { get; set; } = "";
        public bool IsChatVisible { get; set; } = false;
        /// <summary>
        /// Status values are strings rather than booleans, and "off" is the only value set here.
        /// </summary>
        public string ChatStatus { get; set; } = "off";
        public string ChatStatusPrivat { get; set; } = "off";
        public string ChatStatusBil { get; set; } = "off";
        public string ChatStatusMC { get; set; } = "off";
        public string ChatStatusBat { get; set; } = "off";
        public string ChatStatusDjur { get; set; } = "off";
        public string ChatStatusForetag { get; set; } = "off";
        public string MaxWaitTimeChat { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimePrivat { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimeBil { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimeMC { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimeBat { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimeDjur { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimeForetag { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimePhone { get; set; } = "Hämtar kötider...";
        public string MaxWaitTimePhoneCompany { get; set; } = "Hämtar kötider...";
        public string defaultQueueMessage { get; set; } = "Hämtar kötider...";
        public string defaultQueueClosedMessage { get; set; } = "Just nu har vi stängt.";

    }
}
