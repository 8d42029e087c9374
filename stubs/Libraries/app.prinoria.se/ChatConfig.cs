// Stand-in for the chat configuration model of the maker's app (app.prinoria.se.Shared.Models): the members
// ContactButtons reads from the JSON at Chat/callbackChatConfig.
namespace app.prinoria.se.Shared.Models;

public class ChatConfig
{
    public string CustomerKey { get; set; }
    public string AccessPoint { get; set; }
    public string CallbackQueueKeyCompany { get; set; }
    public ChatKeys PrinoriaChat { get; set; }

    public class ChatKeys
    {
        public string QueueKey { get; set; }
        public string ConfigId { get; set; }
    }
}
