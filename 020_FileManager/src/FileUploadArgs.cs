/*
 * Carries the upload state of one file within a task to event subscribers. Sizes arrive in bytes
 * and are stored as megabyte strings, while progress, status and error fields are filled in
 * afterwards by the sender.
 */
using System;

namespace FileManager
{
    public class FileUploadArgs : EventArgs
    {
        public string TaskId { get; set; }
        public int UploadStatus { get; set; }
        public int CurrentFileIndex { get; set; }
        public string CurrentFileSize { get; set; }
        public string CurrentFileName { get; set; }
        public int CurrentFileProgres { get; set; }
        public string TotalFileSize { get; set; }
        public int TotalFileCount { get; set; }
        public int TotalFileProgres { get; set; }
        public string ErrorMessage { get; set; }

        public FileUploadArgs(string taskId, int currentFileIndex, string currentFileName, long currentFileSize, long totalFileSize, int totalFileCount)
        {
            TaskId = taskId;
            CurrentFileIndex = currentFileIndex;
            CurrentFileName = currentFileName;
            // Bytes are divided by 1024 twice and formatted with "F", the current culture's
            // default fixed-point precision; for example, 5,242,880 bytes becomes "5.00".
            CurrentFileSize = ((currentFileSize / 1024.0 / 1024.0)).ToString("F");
            TotalFileSize = ((totalFileSize / 1024.0 / 1024.0)).ToString("F");
            TotalFileCount = totalFileCount;
        }
    }
}
