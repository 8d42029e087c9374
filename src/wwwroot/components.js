// The library's JS functions that its components call through IJSRuntime, as plain window functions.

// Util.cs
window.ScrollIntoView = function (el, vertical, horizontal) {
    if (el && el.scrollIntoView) el.scrollIntoView({ behavior: "smooth", block: vertical, inline: horizontal });
};

window.ScrollIntoViewByClassName = function (className, vertical, horizontal) {
    window.ScrollIntoView(document.getElementsByClassName(className)[0], vertical, horizontal);
};

window.ScrollInvalidIntoView = function (vertical, horizontal) {
    window.ScrollIntoView(document.querySelector(".invalid, .validation-message"), vertical, horizontal);
};

window.SetPageTitle = function (title) {
    document.title = title;
};

// The toolbar buttons of a toolbar, or of the toolbar inside a container (Carousel passes its container).
function toolbarButtons(el) {
    const bar = el.classList.contains("toolbar") ? el : (el.querySelector(".toolbar") || el);
    return { bar: bar, buttons: Array.from(bar.querySelectorAll(":scope > .toolbar__button")) };
}

// Indexes of the buttons that lie wholly inside the visible part of the toolbar.
function visibleToolbarButtons(el) {
    const t = toolbarButtons(el), box = t.bar.getBoundingClientRect();
    const visible = [];
    t.buttons.forEach(function (b, i) {
        const r = b.getBoundingClientRect();
        if (r.width > 0 && r.left >= box.left - 1 && r.right <= box.right + 1) visible.push(i);
    });
    return visible;
}

window.totalVisibleToolBarButtons = function (el) {
    return visibleToolbarButtons(el).length;
};

// How many buttons are cut off on the left side (scrollLeft true) or on the right side.
window.findOverflownToolbarButtons = function (el, scrollLeft) {
    const t = toolbarButtons(el), box = t.bar.getBoundingClientRect();
    return t.buttons.filter(function (b) {
        const r = b.getBoundingClientRect();
        return scrollLeft ? r.left < box.left - 1 : r.right > box.right + 1;
    }).length;
};

// Two call forms: (element, scrollTop, scrollLeft) from Util.SetScrollablePosition sets the scroll position;
// (toolbar, dotNetRef) from Toolbar.SetScrollable reports the toolbar's scrolling back to it.
window.SetScrollable = function (el, topOrRef, left) {
    if (typeof topOrRef === "number") {
        el.scrollTop = topOrRef;
        el.scrollLeft = left;
        return;
    }
    const ref = topOrRef;
    const report = function () {
        const visible = visibleToolbarButtons(el);
        if (visible.length) ref.invokeMethodAsync("SetCurrentIndex", visible[visible.length - 1]);
        ref.invokeMethodAsync("ScrollBarStopped", JSON.stringify(visible));
    };
    if (!el.prinoriaScrollable) {
        el.prinoriaScrollable = true;
        let timer = null;
        el.addEventListener("scroll", function () {
            if (!el.classList.contains("scrolling")) {
                el.classList.add("scrolling");
                ref.invokeMethodAsync("SetIsScrolling", true);
            }
            clearTimeout(timer);
            timer = setTimeout(function () {
                ref.invokeMethodAsync("SetIsScrolling", false);
                report();
            }, 150);
        });
    }
    report();
};

window.hasClass = function (el, className) {
    return el.classList.contains(className);
};

window.removeClass = function (el, className) {
    el.classList.remove(className);
    return true;
};

// True when the window is at most that wide ("1100px").
window.mediaMatch = function (width) {
    return window.matchMedia("(max-width: " + width + ")").matches;
};

window.NavigationScrollEnded = function () {
    return document.querySelector(".toolbar.scrolling") === null;
};

// An open select list must lie above what follows its parent.
window.fixZIndexForSelectListParent = function (el) {
    const parent = el && el.parentElement;
    if (!parent) return false;
    parent.style.zIndex = "100";
    return true;
};

window.unfixZIndexForSelectListParent = function (el) {
    const parent = el && el.parentElement;
    if (!parent) return false;
    parent.style.zIndex = "";
    return true;
};

// ExpandableContainer: calls the named [JSInvokable] method when the element's transition or animation ends.
window.ListenForTransitionEnd = function (el, ref, methodName) {
    el.addEventListener("transitionend", function () { ref.invokeMethodAsync(methodName); });
};

window.ListenForAnimationEnd = function (el, ref, methodName) {
    el.addEventListener("animationend", function () { ref.invokeMethodAsync(methodName); });
};

// Modal: an open modal keeps the page behind it from scrolling; answering false would veto the change.
window.handleModalOpened = function () {
    document.body.classList.add("modal-open");
    return true;
};

window.handleModalClosed = function () {
    if (document.querySelectorAll(".modal-overlay").length <= 1) document.body.classList.remove("modal-open");
    return true;
};

// SelectList: the next click outside the list closes it (OutsideDropDownSelected).
window.addListenerSelectListWindowListener = function (el, ref) {
    const listener = function (e) {
        if (el.contains(e.target)) return;
        window.removeEventListener("click", listener);
        ref.invokeMethodAsync("OutsideDropDownSelected");
    };
    window.addEventListener("click", listener);
    return true;
};

// Spinner: turns every .solrerenAnim element in a loop.
window.SolrerenAnimWhiteLoop = function () {
    document.querySelectorAll(".solrerenAnim").forEach(function (el) {
        if (el.prinoriaAnimation) return;
        el.style.border = "12px solid #e6e6e6";
        el.style.borderTopColor = "#1d3c6e";
        el.style.borderRadius = "50%";
        el.style.boxSizing = "border-box";
        el.prinoriaAnimation = el.animate([{ transform: "rotate(0deg)" }, { transform: "rotate(360deg)" }], { duration: 1200, iterations: Infinity });
    });
};

// Sticky: tells the component (ChangeSticky) whether the page has scrolled past the element's place
// (at the window's top; for stickyType WindowBottom: whether the place is still below the window's bottom).
window.menuStickyHandler = function (el, ref) {
    const place = el.getBoundingClientRect().top + window.scrollY;
    const bottom = el.classList.contains("windowbottom");
    const check = function () {
        const sticky = bottom ? place > window.scrollY + window.innerHeight : window.scrollY > place;
        if (sticky !== el.prinoriaSticky) {
            el.prinoriaSticky = sticky;
            ref.invokeMethodAsync("ChangeSticky", sticky);
        }
    };
    window.addEventListener("scroll", check);
    check();
    return true;
};

// TabSet: opens (to its content's height, then auto) or closes a tab's panel over ms milliseconds.
window.toggleTabsetHeight = function (el, open, ms) {
    if (!el || !el.style) return;
    el.style.overflow = "hidden";
    el.style.transition = "height " + ms + "ms";
    if (open) {
        el.style.height = "0px";
        requestAnimationFrame(function () { el.style.height = el.scrollHeight + "px"; });
        setTimeout(function () { el.style.height = ""; el.style.overflow = ""; }, ms);
    } else {
        el.style.height = el.scrollHeight + "px";
        requestAnimationFrame(function () { el.style.height = "0px"; });
    }
};

// The same for the index-th tab panel of a tab set.
window.toggleTabsetHeightViaIndex = function (tabset, open, ms, index) {
    window.toggleTabsetHeight(tabset.querySelectorAll(".tab-content-container")[index], open, ms);
};

// TextField (type tel): keeps only the digits of the input's value and returns them.
window.removeNonDigitCharacters = function (input) {
    input.value = input.value.replace(/\D/g, "");
    return input.value;
};

// ToolTip
window.viewDimensions = function () {
    return { width: window.innerWidth, height: window.innerHeight };
};

window.boundingClientRect = function (el) {
    const r = el.getBoundingClientRect();
    return { x: r.x, y: r.y, width: r.width, height: r.height, top: r.top, right: r.right, bottom: r.bottom, left: r.left };
};

// Calls the named [JSInvokable] method on a click that lands neither in the element nor in any element of that class.
window.addListenerClosablesWindowListener = function (el, className, methodName, ref) {
    window.addEventListener("click", function (e) {
        if ((el instanceof Element && el.contains(e.target)) || e.target.closest("." + className)) return;
        ref.invokeMethodAsync(methodName);
    });
};

window.clickElement = function (element) {
    element.click();
};

// Toolbar: after the first render; re-reports the visible buttons (ScrollBarStopped) when the window's size changes.
window.ToolbarScroll = {
    initialize: function (el, ref) {
        window.addEventListener("resize", function () {
            ref.invokeMethodAsync("ScrollBarStopped", JSON.stringify(visibleToolbarButtons(el)));
        });
    }
};

window.ScrollToolBarButtonIntoView = function (el, vertical, horizontal) {
    window.ScrollIntoView(el, vertical, horizontal);
};

window.ScrollToolBarButtonIntoViewByIndex = function (el, index, horizontal, vertical) {
    window.ScrollIntoView(toolbarButtons(el).buttons[index], vertical, horizontal);
};

// Scrolls the toolbar by distance pixels (negative: towards its start), then tells the component (method)
// whether it moved.
function scrollToolbarBy(el, distance, ref, method, withResult) {
    const bar = toolbarButtons(el).bar, before = bar.scrollLeft;
    bar.scrollBy({ left: distance, behavior: "smooth" });
    setTimeout(function () {
        if (withResult) ref.invokeMethodAsync(method, bar.scrollLeft !== before);
        else ref.invokeMethodAsync(method);
    }, 400);
}

// ScrollLeft moves the buttons one button to the left (shows the next one), ScrollRight one to the right.
window.ScrollLeft = function (el, ref) {
    const first = toolbarButtons(el).buttons[0];
    scrollToolbarBy(el, first ? first.offsetWidth : 0, ref, "NavigationScrollLeftEnded", true);
};

window.ScrollRight = function (el, ref) {
    const first = toolbarButtons(el).buttons[0];
    scrollToolbarBy(el, -(first ? first.offsetWidth : 0), ref, "NavigationScrollRightEnded", true);
};

// The toolbar's overflow arrows: "left" scrolls towards the start, "right" towards the end.
window.NavigationScroll = function (el, distance, direction, ref) {
    scrollToolbarBy(el, direction === "left" ? -distance : distance, ref, "NavigationScrollEnded", false);
};

// MenuBlockPrinoria: the header gets the class "scrolled" while the page is scrolled down.
window.SetMenuScrollCheck = function (el, ref) {
    const check = function () { el.classList.toggle("scrolled", window.scrollY > 0); };
    window.addEventListener("scroll", check);
    check();
};

// MenuBlockSolreren: the page's own class for an open menu, on the body.
window.toggleHeaderMenu = function (show, className) {
    document.body.classList.toggle(className, show);
    return true;
};

// AnchorNavigation: scrolls to the element that the address's fragment names.
window.ScrollToAnchor = function (id) {
    const el = document.getElementById(id);
    if (el) el.scrollIntoView();
};

// Points the page's canonical link at the address now shown (with its ?page), adding the link when the page has none.
window.SetCanonicalToCurrentUrl = function () {
    var link = document.querySelector("link[rel='canonical']");
    if (!link) {
        link = document.createElement("link");
        link.rel = "canonical";
        document.head.appendChild(link);
    }
    link.href = window.location.href;
};

