// The module that ExampleJsInterop imports.
export function showPrompt(message) {
    return prompt(message, 'Type anything here');
}
