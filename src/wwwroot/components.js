// The library's JS functions that its components call through IJSRuntime, as plain window functions.

// ---- area A: core components (issues 2 and 3) ----


// ---- area B: CMS forms (issue 5) ----


// ---- area C: product start (issue 6) ----


// ---- area D: contact pages (issue 7) ----


// ---- area E: navigation, search, reviews (issue 8) ----


// ---- area F: content and article blocks (issue 4) ----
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

