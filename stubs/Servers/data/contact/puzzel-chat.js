// Stand-in for the contact centre's web-chat script: InitChat(customerKey, queueKey, configId) opens its chat
// for that queue and configuration. This one shows a box with the three arguments it was called with.
window.InitChat = function (customerKey, queueKey, configId) {
    console.log("InitChat", customerKey, queueKey, configId);
    var box = document.getElementById("puzzel-chat-stub");
    if (!box) {
        box = document.createElement("div");
        box.id = "puzzel-chat-stub";
        box.style.cssText = "position:fixed;right:1em;bottom:1em;padding:1em;background:#fff;border:1px solid #333";
        document.body.appendChild(box);
    }
    box.textContent = "Chatten startad: customerKey=" + customerKey + ", queueKey=" + queueKey + ", configId=" + configId;
};
