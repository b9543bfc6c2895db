/*
 * Uploads a batch of form files to an HTTP target folder one at a time, raising events for
 * progress, success, failure, cancellation, conflict and completion. Action first fetches the
 * target folder's JSON listing into MobileFile objects. For each file, that listing together with
 * the file's status and conflict mode decides whether to resume, rename, skip, upload afresh or
 * stop to ask. Each upload POSTs the raw file bytes in 8 KB chunks, starting from an offset sent
 * as a Range header. IsCancel is checked before each file and between chunks, so another thread
 * can stop the loop by setting it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Logger;
using Newtonsoft.Json;

namespace FileManager
{
    public class FileUploadExecutor : IFileUploadExecutor
    {
        /// <summary>
        /// Matches the listing response's top-level "files" array; the constructor makes the list
        /// non-null when the JSON has no "files" property.
        /// </summary>
        private class MobileFileJson
        {
            [JsonProperty("files")]
            public List<MobileFile> FileList {
                get;
                set;
            }

            public MobileFileJson()
            {
                FileList = new List<MobileFile>();
            }
        }

        /// <summary>
        /// One entry of the folder listing; Action reads only FileName and FileSize from it.
        /// </summary>
        private class MobileFile
        {
            [JsonProperty("thumbsPath")]
            public string ThumbsPath
            {
                get;
                set;
            }

            [JsonProperty("suffix")]
            public string Suffix
            {
                get;
                set;
            }

            [JsonProperty("mimetype")]
            public string Mimetype
            {
                get;
                set;
            }

            [JsonProperty("filePath")]
            public string FilePath
            {
                get;
                set;
            }

            [JsonProperty("fileName")]
            public string FileName
            {
                get;
                set;
            }

            [JsonProperty("fileSize")]
            public long FileSize
            {
                get;
                set;
            }

            [JsonProperty("canRead")]
            public bool CanRead
            {
                get;
                set;
            }

            [JsonProperty("canWrite")]
            public bool CanWrite
            {
                get;
                set;
            }

            [JsonProperty("isDir")]
            public bool IsDir
            {
                get;
                set;
            }
            public MobileFile()
            {

            }
        }
        /// <summary>
        /// 文件进度变化事件
        /// </summary>
        public event EventHandler<FileUploadArgs> FileUploadProgress;
        /// <summary>
        /// 文件上传失败事件
        /// </summary>
        public event EventHandler<FileUploadArgs> FileUploadFailed;
        /// <summary>
        /// 文件上传成功事件
        /// </summary>
        public event EventHandler<FileUploadArgs> FileUploadSucceeded;
        /// <summary>
        /// 文件上传取消成功
        /// </summary>
        public event EventHandler<FileUploadArgs> FileUploadCancel;
        /// <summary>
        /// 文件存在冲突
        /// </summary>
        public event EventHandler<FileUploadArgs> FileUploadConflicted; 
        /// <summary>
        /// 文件上传结束（无论成功和失败）
        /// </summary>
        public event EventHandler FileUploadFinished;

        /// <summary>
        /// 可取消状态
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// 表单形式上传文件
        /// </summary>
        /// <param name="baseUri">目标文件夹Uri</param>
        /// <param name="formFiles">表单形式文件实体</param>
        public void Action(Uri baseUri, FormFiles formFiles)
        {
            // 已上传的总字节数
            long fileSizeLong = 0;
            // These live outside the try block so the catch can report the file being handled when
            // the exception was thrown.
            FileUploadArgs uploadArgs = null;
            FormFile file = null;
            // 成功文件个数
            int successCount = 0;
            try
            {
                string error;
                // A failed listing is only logged; the empty list returned in that case makes
                // every file look conflict-free.
                List<MobileFile> filesListInMobile = getFilesListFromMobile(baseUri, out error);
                if (error != null)
                {
                    Logger.Logger.GetLogger(this).Error(error);
                }
                // The index starts one below the first file's place in the whole task, because the
                // loop increments it before use. With TotalFileCount 10 and 3 files left in the
                // batch, it starts at 6, and the first file gets index 7, its zero-based position
                // among the 10.
                int currentFileIndex = formFiles.TotalFileCount - formFiles.Files.Count - 1;
                foreach (var item in formFiles.Files)
                {
                    currentFileIndex++;
                    if (IsCancel)
                    {
                        break;
                    }
                    file = item;
                    long position = 0;

                    // Matching is on the saved file name, ignoring case, against files directly in
                    // the target folder only.
                    MobileFile destFileInMobile = filesListInMobile.Find((tmpFile) => {
                        return (tmpFile.FileName != null && tmpFile.FileName.Equals(item.SavedFileName, StringComparison.OrdinalIgnoreCase));
                    });
                    // A name already present in the target chooses the branch: a file marked Retry
                    // resumes at the size the target reports, and any other file is handled by its
                    // conflict mode.
                    if (destFileInMobile != null)
                    {
                        if (file.FileStatusMode == FileStatus.Retry)
                        {
                            position = destFileInMobile.FileSize;
                            file.FileStatusMode = FileStatus.Uploading;
                        }
                        else
                        {
                            // Ask marks the file FileConflict, which later raises
                            // FileUploadConflicted and ends the loop before any bytes are sent for
                            // it.
                            if (file.FileConflictOperateMode == FileConflictOperate.Ask)
                            {
                                file.FileStatusMode = FileStatus.FileConflict;
                            }
                            else if (file.FileConflictOperateMode == FileConflictOperate.Rename)
                            {
                                //获取没有扩展名的文件，去掉“.xml”，“我的工作簿（2）”
                                string fileName = Path.GetFileNameWithoutExtension(file.SavedFileName);
                                //获取扩展名,".xml"
                                string extend = Path.GetExtension(file.SavedFileName);
                                string newFileName = null;
                                // Suffixes (1), (2), … are tried until a name is taken neither in
                                // the listing nor by a local file name in the batch; note that
                                // File.Name is compared there, not SavedFileName. For
                                // "report.xml", with "report(1).xml" already in the target, the
                                // result is "report(2).xml". The bound of listing count plus batch
                                // count gives more candidates than names that could block them.
                                for (int i = 1; i <= filesListInMobile.Count + formFiles.Files.Count; i++)
                                {
                                    newFileName = fileName + "(" + i.ToString() + ")" + extend;
                                    if (filesListInMobile.FindIndex((tmpFile) => {
                                        return (tmpFile.FileName != null && tmpFile.FileName.Equals(newFileName, StringComparison.OrdinalIgnoreCase));
                                    }) == -1 && formFiles.Files.FindIndex((tmpFormFile) => {
                                        return (tmpFormFile.File.Name.Equals(newFileName, StringComparison.OrdinalIgnoreCase));
                                    }) == -1)
                                    {
                                        break;
                                    }
                                }
                                file.SavedFileName = newFileName;
                                file.FileStatusMode = FileStatus.Uploading;
                            }
                            else if (file.FileConflictOperateMode == FileConflictOperate.Skip)
                            {
                                // A skipped file counts toward successCount so the completion
                                // check can still pass, and no per-file event is raised for it.
                                successCount++;
                                file.FileStatusMode = FileStatus.Skip;
                                continue;
                            }
                            else
                            {
                                // Any other conflict mode uploads under the existing name from
                                // offset 0.
                                file.FileStatusMode = FileStatus.Uploading;
                            }
                        }
                    }
                    else
                    {
                        file.FileStatusMode = FileStatus.Uploading;
                    }

                    // Position stays 0 unless the Retry branch above took the target's reported
                    // size.
                    file.Position = position;
                    // One args object is built per file and reused for all of that file's progress
                    // and result events.
                    uploadArgs = new FileUploadArgs(formFiles.TaskId, currentFileIndex, file.SavedFileName, file.File.Length, formFiles.TotalFileSize, formFiles.TotalFileCount);
                    if(file.FileStatusMode != FileStatus.FileConflict)
                    {
                        Uri url = new Uri(baseUri, file.Key);
                        // The address is baseUri's absolute URI, a slash, then the escaped
                        // SavedFileName, so a renamed file is stored under its new name.
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUri.AbsoluteUri + "/" + Uri.EscapeDataString(file.SavedFileName));
                        request.ContentType = formFiles.ContentType;
                        request.Method = @"POST";
                        request.KeepAlive = false;
                        // Timeout -1 means GetRequestStream and GetResponse wait indefinitely.
                        // With write buffering off and ContentLength set, the body is streamed as
                        // it is written rather than held in memory.
                        request.Timeout = -1;
                        request.AllowWriteStreamBuffering = false;
                        request.Credentials = CredentialCache.DefaultCredentials;
                        request.ServicePoint.Expect100Continue = true;
                        using (FileStream fs = File.Open(file.File.FullName, FileMode.Open, FileAccess.Read, FileShare.Read))
                        {
                            // For a seekable, non-empty file, the stream seeks to Position and
                            // only the remainder is declared and sent. A 10 MB file with 4 MB
                            // already on the target sends 6 MB with "bytes=4194304-". An empty
                            // file sends a zero-length body with no Range header.
                            if (fs.CanSeek)
                            {
                                if (fs.Length != 0)
                                {
                                    fs.Seek(file.Position, SeekOrigin.Begin);
                                    request.ContentLength = fs.Length - file.Position;
                                    setRange(request, file.Position);
                                }
                            }
                            else
                            {
                                file.Position = 0;
                                request.ContentLength = fs.Length;
                            }

                            using (Stream requestStream = request.GetRequestStream())
                            {
                                int length;
                                var buffer = new byte[1024 * 8];
                                // Writing stops at end of file or as soon as IsCancel is set;
                                // after a cancel, no response is read for this file.
                                while ((length = fs.Read(buffer, 0, buffer.Length)) != 0 && !IsCancel)
                                {
                                    requestStream.Write(buffer, 0, length);
                                    file.Position += length;
                                    fileSizeLong += length;
                                    // Per-file percent is Position × 100 / length, so 3 MB of 12
                                    // MB gives 25. The total percent uses only the bytes sent
                                    // during this Action call against the whole task's
                                    // TotalFileSize, so after a resume it counts up from zero.
                                    uploadArgs.CurrentFileProgres = (int)(file.Position * 100 / file.File.Length);
                                    uploadArgs.TotalFileProgres = (int)(fileSizeLong * 100 / formFiles.TotalFileSize);

                                    // Progress is raised after every chunk; throttling, if any, is
                                    // left to subscribers.
                                    OnFileUploadProgress(uploadArgs);
                                }
                            }

                        }
                        if (!IsCancel)
                        {
                            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                            {
                                if (response.StatusCode == HttpStatusCode.OK)
                                {
                                    successCount++;
                                    uploadArgs.CurrentFileProgres = 100;
                                    file.FileStatusMode = FileStatus.Succeeded;
                                    // TotalFileProgres is forced to 100 only when this file is the
                                    // last of the whole task, not merely the last of this batch.
                                    if (currentFileIndex + 1 == formFiles.TotalFileCount)
                                    {
                                        uploadArgs.TotalFileProgres = 100;
                                    }
                                    OnFileUploadSucceeded(uploadArgs);
                                }
                                else
                                {
                                    // GetResponse throws WebException for error statuses, which
                                    // sends those to the catch. This branch handles other non-200
                                    // codes, such as 201, as a per-file failure and moves on to
                                    // the next file.
                                    uploadArgs.ErrorMessage = response.StatusDescription;
                                    file.FileStatusMode = FileStatus.Failed;
                                    OnFileUploadFailed(uploadArgs);
                                }
                            }
                        }
                        // Aborting after each file releases the request's connection before the
                        // next file starts.
                        request.Abort();
                        request = null;   
                    }
                    else
                    {
                        // A conflict raises its event and stops the loop. Later files keep their
                        // status, and because successCount falls short, FileUploadFinished is not
                        // raised unless IsCancel is set.
                        OnFileUploadConflicted(uploadArgs);
                        break;
                    }
                }

            }
            catch (Exception ex)
            {
                // uploadArgs is created here if the failure came before the first file was prepared.
                if (uploadArgs == null)
                {
                    // With no file prepared yet, the index is TotalFileCount minus batch size; for
                    // 10 and 3, that is 7, the same index the loop would have given the first
                    // file.
                    uploadArgs = new FileUploadArgs(formFiles.TaskId, formFiles.TotalFileCount - formFiles.Files.Count, string.Empty, 0, formFiles.TotalFileSize, formFiles.TotalFileCount);
                }
                // An exception while IsCancel is set is reported as a cancellation, and the file
                // in hand is marked UploadCancel instead of Failed.
                if (IsCancel)
                {
                    Logger.Logger.GetLogger(this).Debug("用户已取消导入文件", ex);
                    uploadArgs.ErrorMessage = "用户已取消导入文件";
                    if (file != null)
                    {
                        file.FileStatusMode = FileStatus.UploadCancel;
                    }
                    OnFileUploadCancel(uploadArgs);
                }
                else
                {
                    // Otherwise any exception ends the whole batch with one FileUploadFailed;
                    // files not yet reached keep their status.
                    Logger.Logger.GetLogger(this).Error("FileUploadExecutor", ex);
                    uploadArgs.ErrorMessage = ex.Message;
                    if (file != null)
                    {
                        file.FileStatusMode = FileStatus.Failed;
                    }
                    OnFileUploadFailed(uploadArgs);
                }
            }

            // FileUploadFinished is raised only when every file in this batch succeeded or was
            // skipped, or when cancelled; an empty batch also satisfies 0 == 0.
            if (successCount == formFiles.Files.Count || IsCancel)
            {
                OnFileUploadFinished(new EventArgs());
            }
        }

        private void setRange(HttpWebRequest req, long curPos)
        {
            // Produces an open-ended range such as "bytes=1024-", meaning from that byte to the
            // end.
            setHeaderValue(req, "Range", "bytes=" + curPos + "-");
        }

        private void setHeaderValue(HttpWebRequest req, string name, string value)
        {
            // The value is written through WebHeaderCollection's non-public InnerCollection,
            // bypassing the restricted-header check that blocks setting Range through Headers. If
            // reflection finds no such property, no Range header is sent, but the body still
            // starts at the offset.
            var property = typeof(WebHeaderCollection).GetProperty("InnerCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if(property != null)
            {
                (property.GetValue(req.Headers, null) as System.Collections.Specialized.NameValueCollection)[name] = value;
            }
        }

        /**
         * 获取目标路径下的所有文件
         * */
        private List<MobileFile> getFilesListFromMobile(Uri destDirUri, out string error)
        {
            List<MobileFile> fileList = null;
            HttpWebRequest request = null;
            error = null;
            try
            {
                string prefix = destDirUri.LocalPath.Remove(0, "/file".Length);//filename去掉“file”
                string destStrUri = "http://" + destDirUri.Authority + "/folder" + prefix;
                request = WebRequest.Create(destStrUri) as HttpWebRequest;
                request.Method = @"GET";
                request.Timeout = 20000;
                request.ReadWriteTimeout = 20000;
                request.Headers.Set("Pragma", "no-cache");
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                        {
                            MobileFileJson mobileFileJson = JsonConvert.DeserializeObject<MobileFileJson>(reader.ReadToEnd());
                            if (mobileFileJson != null)
                            {
                                // If the body deserializes to null, for example an empty body,
                                // fileList stays null and is returned as null.
                                fileList = mobileFileJson.FileList;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure yields an empty list plus the message in error; the finally block
                // aborts the request either way.
                error = "获取手机文件列表出错（导入相关）,ex=" + ex.ToString();
                fileList = new List<MobileFile>();
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                    request = null;
                }

            }
            return fileList;
        }

        /// <summary>
        /// These raisers call handlers synchronously on the thread running Action, so a slow
        /// handler delays the next chunk.
        /// </summary>
        private void OnFileUploadProgress(FileUploadArgs args)
        {
            if (FileUploadProgress != null)
            {
                FileUploadProgress(this, args);
            }
        }

        private void OnFileUploadFailed(FileUploadArgs args)
        {
            if (FileUploadFailed != null)
            {
                FileUploadFailed(this, args);
            }
        }

        private void OnFileUploadSucceeded(FileUploadArgs args)
        {
            if (FileUploadSucceeded != null)
            {
                FileUploadSucceeded(this, args);
            }
        }

        private void OnFileUploadCancel(FileUploadArgs args)
        {
            if (FileUploadCancel != null)
            {
                FileUploadCancel(this, args);
            }
        }

        protected void OnFileUploadConflicted(FileUploadArgs e)
        {
            if (FileUploadConflicted != null)
            {
                FileUploadConflicted(this, e);
            }
        }

        protected void OnFileUploadFinished(EventArgs e)
        {
            if (FileUploadFinished != null)
            {
                FileUploadFinished(this, e);
            }
        }
    }
}
