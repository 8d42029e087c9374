// The library's JS functions that its components call through IJSRuntime, as plain window functions.

// ---- area A: core components (issues 2 and 3) ----


// ---- area B: CMS forms (issue 5) ----
window.clickElement = function (element) {
    element.click();
};

window.ScrollInvalidIntoView = function (vertical, horizontal) {
    var element = document.querySelector(".invalid, .error");
    if (element) element.scrollIntoView({ behavior: "smooth", block: vertical, inline: horizontal });
};


// ---- area C: product start (issue 6) ----


// ---- area D: contact pages (issue 7) ----


// ---- area E: navigation, search, reviews (issue 8) ----


// ---- area F: content and article blocks (issue 4) ----

