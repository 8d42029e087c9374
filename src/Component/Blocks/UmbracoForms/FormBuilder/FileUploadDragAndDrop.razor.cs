/*
 * Lets a form field collect files that are picked, dropped or pasted, check each one, and hand the
 * accepted ones to the parent form as base64 data URLs. After the first render a JS module is
 * given the input element and the drop container so it can handle paste and drop. OnChange sorts
 * every file into three shared lists: files still being handled, files accepted and read, and
 * files refused with a negative code in PercentUploaded. Accepted files are read by ProcessFile
 * through CopyToAsyncWithProgress. UpdateUploadedFiles then posts the accepted list through
 * UpdateFormPost and resets the running byte total. The remove methods keep the three lists in
 * step when the user removes an entry.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Umbraco.Forms;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Radzen;

namespace Components.Prinoria.Component.Blocks.UmbracoForms.FormBuilder

{
    public partial class FileUploadDragAndDrop : FormFieldComponentBase, IAsyncDisposable
    {
        /// <summary>
        /// Passed with the input element to both JS initializers; an element reference only points
        /// at a real element after the component has rendered.
        /// </summary>
        ElementReference fileDropContainer;
        private ElementReference NotAllowedFiles;
        [Inject] private IJSRuntime JSRuntime { get; set; } = default!;
        /// <summary>
        /// Set to "hover" on drag enter and cleared on drag leave and again at the end of OnChange.
        /// </summary>
        private string HoverClass { get; set; } = "";
        [Parameter] public string HelpTip { get; set; }
        /// <summary>
        /// A value of 1 selects the single-file path, where a valid new file replaces the previous
        /// one. A value of 0 lifts the count limit, up to 1000 files per selection. Any other value
        /// caps how many files are accepted.
        /// </summary>
        [Parameter] public int TotalUploadFiles { get; set; } = 10;
        /// <summary>
        /// The default is 10 MiB, or 10,485,760 bytes, per file; MaxAllowedData below defaults to
        /// 20 MiB for all accepted files together.
        /// </summary>
        [Parameter] public long MaxAllowedFileSize { get; set; } = 1024 * 1024 * 10;
        [Parameter] public long MaxAllowedData { get; set; } = 1024 * 1024 * 20;
        [Parameter] public string MediaFolderPath { get; set; }

        [Parameter] public bool MultipleFileUploads { get; set; } = true;
        [Parameter] public bool Required { get; set; }
        [Parameter] public bool AllowAllFileTypes { get; set; } = true;
        /// <summary>
        /// Extensions are written without the dot and are only consulted when AllowAllFileTypes is
        /// false and the list is not empty.
        /// </summary>
        [Parameter] public List<string> AllowedFileTypes { get; set; } = new()
        {"png", "jpg", "jpeg", "pdf", "doc", "docx", "xls", "xlsx", "ppt", "pptx", "txt"};

        [Parameter] public string RequiredErrorMessage { get; set; }
        [Parameter] public string InvalidErrorMessage { get; set; }


        InputFile inputFile = null!;
        IJSObjectReference? _fileUploadModule;
        IJSObjectReference? _filePasteFunctionReference;

        IJSObjectReference? _fileDropFunctionReference;

        private string ErrorMessage;
        /// <summary>
        /// Running byte count of accepted files. It is raised per file in the multi-file loop and
        /// reset to the sum of UploadedFiles by UpdateUploadedFiles.
        /// </summary>
        long totalSize = 0;
        private string Title { get; set; }


        private bool TooMuchData => UploadedFiles != null &&
                                    UploadedFiles.Files.Sum(f => f.Size) > MaxAllowedData;


        private long TotalData =>
            UploadedFiles != null && UploadedFiles.Files.Count > 0 ? UploadedFiles.Files.Sum(f => f.Size) : 0;

        private UploadFiles? UploadingFiles { get; set; }

        /// <summary>
        /// Files and FileContent are parallel by index. ProcessFile appends exactly one content
        /// entry per accepted file (null when the file is too large to read), so RemoveUploadedFile
        /// can drop both at the same index.
        /// </summary>
        private UploadFiles? UploadedFiles { get; set; }

        /// <summary>
        /// Refused files carry a code in PercentUploaded: -1 wrong type, -2 file too large, -3 too
        /// many files, -4 empty file, -5 total data exceeded.
        /// </summary>
        private UploadFiles? NotUploadedFiles { get; set; }

        /// <summary>
        /// Example: 10485760 bytes / 1024 / 1024 = 10, shown as "10.00MB"; the decimal separator
        /// follows the current culture.
        /// </summary>
        string ConvertBytesToMegabytes(long bytes)
        {
            return ((bytes / 1024f) / 1024f).ToString("0.00")+"MB";
        }
        /// <summary>
        /// Receives UploadedFiles after each change and after an accepted file is removed.
        /// </summary>
        [Parameter] public EventCallback<UploadFiles> UpdateFormPost { get; set; }

        IReadOnlyList<IBrowserFile>? _files;


        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // We need to wait until JS is properly initialized, 
            // therefor checking for first render done.
            if (firstRender)
            {
                // Done only on first render, because the element references handed to the module
                // are not usable before then.
                _fileUploadModule = await JSRuntime.InvokeAsync<IJSObjectReference>(
                    "import", "./_content/Components.Prinoria/scripts/js/fileupload.js");

                // Initialize the FilePaste component
                _filePasteFunctionReference = await _fileUploadModule.InvokeAsync<IJSObjectReference>(
                    "initializeFilePaste", inputFile.Element, fileDropContainer);

                // Initialize the FileDrop component                
                _fileDropFunctionReference = await _fileUploadModule.InvokeAsync<IJSObjectReference>(
                    "initializeFileDrop", inputFile.Element, fileDropContainer);

                StateHasChanged();
            }
        }

        private async Task ClickInputFile()
        {
            // Delegates to a global clickElement function with the input element; if that function
            // is not defined on window, the call throws a JSException.
            await JSRuntime.InvokeVoidAsync("window.clickElement", inputFile.Element);
        }

        /// <summary>
        /// Removes the first entry with that exact name; when no entry matches, the list is left as
        /// it is.
        /// </summary>
        private void RemoveUploadingFile(string FileName)
        {
            var file = UploadingFiles.Files.Where(f => f.Name == FileName).FirstOrDefault();
            UploadingFiles.Files.Remove(file);
        }

        private void RemoveUploadingFiles(List<string> FileNames)
        {
            foreach (var file in FileNames)
            {
                var f = UploadingFiles.Files.Where(f => f.Name == file).FirstOrDefault();
                UploadingFiles.Files.Remove(f);
            }
        }

        /// <summary>
        /// Removes the entry at index from both parallel lists, drops the name from the uploading
        /// list, then reposts and recomputes the total.
        /// </summary>
        private async Task RemoveUploadedFile(int index)
        {
            var fileName = UploadedFiles.Files[index].Name;
            UploadedFiles.Files.Remove(UploadedFiles.Files[index]);
            UploadedFiles.FileContent.Remove(UploadedFiles.FileContent[index]);
            RemoveUploadingFile(fileName);
            await UpdateUploadedFiles();
        }

        /// <summary>
        /// Refused files never reach the form, so nothing is posted here.
        /// </summary>
        private void RemoveNotUploadedFile(int index)
        {
            var fileName = NotUploadedFiles.Files[index].Name;
            NotUploadedFiles.Files.Remove(NotUploadedFiles.Files[index]);
            RemoveUploadingFile(fileName);
        }

        /// <summary>
        /// Matches names case-insensitively and removes every refused entry with that name.
        /// </summary>
        private void RemoveNotUploadedFile(string fileName)
        {
            var removeFiles = NotUploadedFiles.Files.Where(fs => fs.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase)).ToList();
            foreach(var uf in removeFiles)
            {
                NotUploadedFiles.Files.Remove(uf);
                RemoveUploadingFile(uf.Name);
            }
            StateHasChanged();
        }

        void OnDragEnter(DragEventArgs e) => HoverClass = "hover";

        void OnDragLeave(DragEventArgs e) => HoverClass = string.Empty;


        /// <summary>
        /// Called on the first change, when UploadedFiles is still null, so all three lists exist
        /// before OnChange touches them.
        /// </summary>
        private void InitializeFileList()
        {
            UploadingFiles = new UploadFiles()
            {
                Files = new List<UploadFileData>(),
                FileContent = new List<UploadFileContent>()
            };

            UploadedFiles = new UploadFiles()
            {
                Files = new List<UploadFileData>(),
                FileContent = new List<UploadFileContent>()
            };

            NotUploadedFiles = new UploadFiles()
            {
                Files = new List<UploadFileData>(),
                FileContent = new List<UploadFileContent>()
            };


            StateHasChanged();
        }

        private async Task OnChange(InputFileChangeEventArgs e)
        {
            if (UploadedFiles == null)
            {
                InitializeFileList();
            }

            ErrorMessage = string.Empty;
            StateHasChanged();
            // With exactly one allowed file only the type and size checks run; a file that passes
            // them takes the place of the one uploaded before and is read and posted like several.
            if (TotalUploadFiles == 1)
            {//SINGLE FILE UPLOAD
                var file = e.File;




                var ufd = new UploadFileData
                {
                    Name = file.Name,
                    Size = file.Size,
                    Type = file.ContentType,
                    Uploading = false
                };


                // Example: "Report.PDF" becomes ".pdf" and then "pdf", which is checked against
                // the list after it is lowercased.
                if (!AllowAllFileTypes && AllowedFileTypes.Count() > 0)
                {
                    bool NotAllowedFileType =
                        !AllowedFileTypes.Select(aft => aft.ToLower()).
                        Contains(Path.GetExtension(file.Name.ToLower()).ToLower().Replace(".", ""));

                    if (NotAllowedFileType)
                    {
                        ufd.PercentUploaded = -1;
                        AddToNotUploadedFiles(ufd);
                        RemoveUploadingFile(ufd.Name);
                    }
                }

                // The size check runs even after a type failure. In that case the second add is
                // skipped, because AddToNotUploadedFiles already finds the name.
                if (file.Size > MaxAllowedFileSize)
                {
                    ufd.PercentUploaded = -2;
                    AddToNotUploadedFiles(ufd);
                    RemoveUploadingFile(ufd.Name);
                }

                // Reached only when neither check set a negative code. The previous file and its
                // content are cleared first, so content index 0 matches file index 0.
                if (ufd.PercentUploaded == 0)
                {
                    UploadedFiles.Files.Clear();
                    UploadedFiles.FileContent.Clear();
                    UploadedFiles.Files.Add(ufd);
                    await ProcessFile(file, (progress) => ufd.PercentUploaded = progress);
                    await UpdateUploadedFiles();
                }



            }
            else
            {//MULTIPLE FILES
                // GetMultipleFiles throws when the selection holds more files than its limit. With
                // TotalUploadFiles at 0 that limit is 1000; otherwise it is the selection's own
                // count, and the count limit is applied later as code -3.
                _files = e.GetMultipleFiles(TotalUploadFiles == 0 ? 1000 : e.FileCount);
                // Starts by marking the whole selection as uploading; each check below takes out
                // the entries it refuses.
                UploadingFiles.Files = _files.
                        Select(f => new UploadFileData
                        {
                            Name = f.Name,
                            Size = f.Size,
                            Type = f.ContentType,
                            Uploading = true
                        }).ToList();


                if (!AllowAllFileTypes && AllowedFileTypes.Count() > 0)
                {
                    // The extension is lowercased with its dot trimmed, then compared with the
                    // list entries exactly as they are written.
                    List<IBrowserFile> InvalidFiles =
                        _files.Where(f => !AllowedFileTypes.Contains(Path.GetExtension(f.Name).TrimStart('.').ToLowerInvariant())).ToList();

                    List<UploadFileData> notValidFiles = new List<UploadFileData>();
                    notValidFiles = InvalidFiles.Select(invalidfile => new UploadFileData
                    {
                        Name = invalidfile.Name,
                        Size = invalidfile.Size,
                        Type = invalidfile.ContentType,
                        Uploading = false,
                        PercentUploaded = -1
                    }).ToList();


                    AddToNotUploadedFiles(notValidFiles);
                    RemoveUploadingFiles(notValidFiles.Select(nvf => nvf.Name).ToList());
                    StateHasChanged();

                }

                // The size check applies to every file, whatever its type. Names that are already
                // refused are skipped when added.
                List<UploadFileData> filesTooLarge =
                    _files.Where(f => f.Size > MaxAllowedFileSize).Select(invalidfile => new UploadFileData
                    {
                        Name = invalidfile.Name,
                        Size = invalidfile.Size,
                        Type = invalidfile.ContentType,
                        Uploading = false,
                        PercentUploaded = -2
                    }).ToList();

                int NotUploadedCount = 0;
                if (filesTooLarge.Any())
                {
                    AddToNotUploadedFiles(filesTooLarge);
                    // Takes out every refused name, including names still listed from earlier
                    // selections.
                    RemoveUploadingFiles(NotUploadedFiles.Files.Select(nvf => nvf.Name).ToList());
                    StateHasChanged();
                }


                if (NotUploadedFiles.Files.Any())
                {
                    NotUploadedCount = NotUploadedFiles.Files.Select(f => f.Name).Distinct().Count();
                    StateHasChanged();
                }


                // Example: with a limit of 10 and five files of which two were refused, three
                // files remain uploading, so three are taken.
                int filesToProcessCount = TotalUploadFiles == 0 ? _files.Count() : UploadingFiles.Files.Count();



                // OrderBy on a bool puts false first and keeps the original order. So for A
                // (valid), B (refused), C (valid), taking two gives A then C.
                var orderedFiles = _files.OrderBy(fs => NotUploadedFiles.Files.Any(f => f.Name == fs.Name)).Take(filesToProcessCount).ToList();

                foreach (var file in orderedFiles)
                {
                    var fileData = new UploadFileData
                    {
                        Name = file.Name,
                        Size = file.Size,
                        Type = file.ContentType,
                        Uploading = true
                    };


                    if (!NotUploadedFiles.Files.Any(f => f.Name == fileData.Name))
                    {
                        // The checks run in order: empty file, then total data, then count.
                        // Example: with 15 MB already accepted, a 6 MB file gives 21 MB, which is
                        // over the 20 MB default, so it gets -5.
                        if (file.Size == 0
                                || totalSize + file.Size > MaxAllowedData
                                    || (TotalUploadFiles > 0 && UploadedFiles.Files.Count() + 1 > TotalUploadFiles))
                        {
                            fileData.Uploading = false;

                            if (file.Size == 0)
                            {
                                fileData.PercentUploaded = -4;
                            }
                            else if (totalSize + file.Size > MaxAllowedData)
                            {
                                fileData.PercentUploaded = -5;
                            }
                            else if (UploadedFiles.Files.Count() + 1 > TotalUploadFiles)
                            {
                                fileData.PercentUploaded = -3;
                            }

                            AddToNotUploadedFiles(fileData);
                            RemoveUploadingFile(file.Name);
                            StateHasChanged();

                        }
                        else
                        {
                            if (NotUploadedFiles.Files.Where(f => f.Name == fileData.Name).Count() == 0)
                            {
                                // The file is added before ProcessFile appends its content, which
                                // keeps the two lists aligned by index.
                                UploadedFiles.Files.Add(fileData);
                                totalSize += file.Size;

                                if (file.Size > 0)
                                {
                                    // Progress arrives as a fraction from 0 to 1, not a
                                    // percentage; each report rerenders.
                                    await ProcessFile(file, (progress) =>
                                    {
                                        fileData.PercentUploaded = progress;
                                        StateHasChanged();
                                    });

                                }
                                else {
                                    fileData.PercentUploaded = 1;
                                }


                                // Once any progress has been reported, the file leaves the
                                // uploading list.
                                if (fileData.PercentUploaded > 0)
                                {
                                    RemoveUploadingFile(file.Name);
                                }


                            }



                        }
                    }

                }


                // Entries in the selection past the first TotalUploadFiles positions are marked
                // -3. Names that are already refused or accepted are not added again.
                if (TotalUploadFiles > 0 && UploadedFiles.Files.Count() > TotalUploadFiles)
                {
                    foreach (var file in _files.Skip(TotalUploadFiles))
                    {
                        var fileData = new UploadFileData
                        {
                            Name = file.Name,
                            Size = file.Size,
                            Type = file.ContentType,
                            Uploading = false
                        };
                        AddToNotUploadedFiles(fileData);
                        fileData.PercentUploaded = -3;
                    }

                }

                // The multi-file path posts the accepted list once, after all files have been
                // read.
                await UpdateUploadedFiles();
            }

            HoverClass = string.Empty;
            StateHasChanged();
        }

        /// <summary>
        /// Skips a file whose name is already refused or already accepted. An accepted entry
        /// therefore stays accepted even if a later file with the same name fails a check.
        /// </summary>
        private void AddToNotUploadedFiles(UploadFileData ufd)
        {
            bool FileExists = NotUploadedFiles.Files.Where(f => f.Name == ufd.Name).Count() > 0;
            bool AlreadyUploadedFile = UploadedFiles.Files.Where(f => f.Name == ufd.Name).Count() > 0;
            if (!FileExists && !AlreadyUploadedFile)
            {
                NotUploadedFiles.Files.Add(ufd);
            }
        }

        private void AddToNotUploadedFiles(List<UploadFileData> ufd)
        {
            foreach(var fd in ufd)
            AddToNotUploadedFiles(fd);
        }

        protected override void OnInitialized()
        {
            // Built once at initialization, so a later change to MaxAllowedFileSize does not
            // update the title.
            Title = $"Max filstorlek: {ConvertBytesToMegabytes(MaxAllowedFileSize)}";
            base.OnInitialized();
        }

        private async Task UpdateUploadedFiles()
        {
            // The callback runs first; totalSize is then resynced with what is actually accepted.
            await UpdateFormPost.InvokeAsync(UploadedFiles);
            totalSize = UploadedFiles.Files.Sum(f => f.Size);
            StateHasChanged();
        }


        private async Task ProcessFile(IBrowserFile file, Action<double> reportProgress)
        {

            // OpenReadStream throws when a file exceeds the limit it is given. A file of that size
            // or larger is not read, and a null entry keeps FileContent aligned with Files.
            if (file.Size >= MaxAllowedFileSize)
            {
                UploadedFiles.FileContent.Add(null);
            }
            else
            {
                using (var stream = file.OpenReadStream(MaxAllowedFileSize))
                using (var ms = new MemoryStream())
                {
                    await CopyToAsyncWithProgress(stream, ms, file.Size, reportProgress);

                    var base64Content = Convert.ToBase64String(ms.ToArray());
                    // Produces a data URL such as "data:image/png;base64," followed by the encoded
                    // bytes.
                    var fileContent = new UploadFileContent { Content = $"data:{file.ContentType};base64,{base64Content}" };

                    UploadedFiles.FileContent.Add(fileContent);


                }
            }

            StateHasChanged();
        }



        private async Task CopyToAsyncWithProgress(Stream source, MemoryStream destination, long totalBytes, Action<double> reportProgress)
        {
            // Copies in 80 KB chunks. Example: a 200 KB file is read as 80, 80 and 40 KB.
            byte[] buffer = new byte[81920]; // 80 KB
            int bytesRead;
            long totalBytesRead = 0;
            DateTime lastReportTime = DateTime.MinValue;
            TimeSpan reportInterval = TimeSpan.FromMilliseconds(1000); // Report every 1000ms

            while ((bytesRead = await source.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                await destination.WriteAsync(buffer, 0, bytesRead);
                totalBytesRead += bytesRead;

                DateTime currentTime = DateTime.Now;
                // Because lastReportTime starts at MinValue, the first chunk always reports; after
                // that, reports come at most once per second.
                if (currentTime - lastReportTime > reportInterval)
                {
                    double progress = (double)totalBytesRead / totalBytes;
                    reportProgress?.Invoke(progress);
                    lastReportTime = currentTime;
                }
            }

            // Sends a final report after the loop, which is 1.0 when all of totalBytes were read,
            // even if the last chunk fell inside the one-second interval.
            if (lastReportTime < DateTime.Now)
            {
                double progress = (double)totalBytesRead / totalBytes;
                reportProgress?.Invoke(progress);
            }
        }

        /// <summary>
        /// Each JS handler is first told to remove its listeners and then its reference is
        /// released, so paste and drop stop reaching a disposed component. When the browser is
        /// already gone there is nothing left to tell, and the disposal ends quietly.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            try
            {
                if (_filePasteFunctionReference is not null)
                {
                    await _filePasteFunctionReference.InvokeVoidAsync("dispose");
                    await _filePasteFunctionReference.DisposeAsync();
                }

                if (_fileDropFunctionReference is not null)
                {
                    await _fileDropFunctionReference.InvokeVoidAsync("dispose");
                    await _fileDropFunctionReference.DisposeAsync();
                }
            }
            catch (JSDisconnectedException)
            {
            }
        }


    }
}
