// The module FileUploadDragAndDrop imports: files pasted into or dropped on the drop zone are put
// into the InputFile element, whose change event then reaches InputFile.OnChange.

function setFiles(inputElement, files) {
    if (!files || files.length === 0) return;
    const transfer = new DataTransfer();
    for (const file of files) transfer.items.add(file);
    inputElement.files = transfer.files;
    inputElement.dispatchEvent(new Event("change", { bubbles: true }));
}

export function initializeFilePaste(inputElement, dropZoneElement) {
    function onPaste(event) {
        if (event.clipboardData.files.length === 0) return;
        event.preventDefault();
        setFiles(inputElement, event.clipboardData.files);
    }
    document.addEventListener("paste", onPaste);
    return {
        dispose: () => document.removeEventListener("paste", onPaste)
    };
}

export function initializeFileDrop(inputElement, dropZoneElement) {
    function onDragOver(event) {
        event.preventDefault();
    }
    function onDrop(event) {
        event.preventDefault();
        setFiles(inputElement, event.dataTransfer.files);
    }
    dropZoneElement.addEventListener("dragover", onDragOver);
    dropZoneElement.addEventListener("drop", onDrop);
    return {
        dispose: () => {
            dropZoneElement.removeEventListener("dragover", onDragOver);
            dropZoneElement.removeEventListener("drop", onDrop);
        }
    };
}
