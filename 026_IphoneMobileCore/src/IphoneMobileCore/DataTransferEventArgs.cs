/*
 * Event data for a file transfer between phone and PC, built either as a completion report
 * (success flag and error message) or as a progress report (sizes and speed). Each constructor
 * leaves the other's fields at their defaults: false, empty strings or zero. Every value is
 * read-only except Cancel, the one writable property, so a handler's choice stays on this object
 * for the code that raised the event to read.
 */
using System;

namespace IphoneMobileCore
{
    public class DataTransferEventArgs : EventArgs
    {
        /// <summary>
        /// These initializers only supply defaults for fields the chosen constructor skips; a null
        /// argument still overwrites them with null.
        /// </summary>
        bool m_blnSuccess = false;
        string m_fileOnPhone = "";
        string m_fileOnPC = "";
        string m_LastErrMsg = "";

        long m_fileSize = 0;
        long m_completedSize = 0;

        /// <summary>
        /// Only the progress constructor sets this, so completion reports keep zero.
        /// </summary>
        int m_transferSpeed = 0;

        bool m_cancelTransfer = false;

        public bool Success
        {
            get
            {
                return m_blnSuccess;
            }
        }

        public string fileOnPhone
        {
            get
            {
                return m_fileOnPhone;
            }
        }

        public string fileOnPC
        {
            get
            {
                return m_fileOnPC;
            }
        }

        public string LastErrMsg
        {
            get
            {
                return m_LastErrMsg;
            }
        }

        public long fileSize
        {
            get
            {
                return m_fileSize;
            }
        }

        public long completedSize
        {
            get
            {
                return m_completedSize;
            }
        }

        public int transferSpeed
        {
            get
            {
                return m_transferSpeed;
            }
        }

        /// <summary>
        /// Starts false under both constructors and is never set by them.
        /// </summary>
        public bool Cancel
        {
            get
            {
                return m_cancelTransfer;
            }
            set
            {
                m_cancelTransfer = value;
            }
        }

        /// <summary>
        /// Completion form: leaves transferSpeed at zero and Cancel at false.
        /// </summary>
        public DataTransferEventArgs(
          bool success,
          string fileOnPhone,
          string fileOnPC,
          long fileSize,
          long completedSize,
          string LastErrMsg
          )
        {
            this.m_blnSuccess = success;
            this.m_fileOnPhone = fileOnPhone;
            this.m_fileOnPC = fileOnPC;
            this.m_LastErrMsg = LastErrMsg;
            this.m_fileSize = fileSize;
            this.m_completedSize = completedSize;
        }

        /// <summary>
        /// Progress form: Success stays false and LastErrMsg stays empty, so Success alone cannot
        /// tell a progress report from a failed transfer.
        /// </summary>
        public DataTransferEventArgs(
         long fileSize,
         long completedSize,
         int transferSpeed,
         string fileOnPhone,
         string fileOnPC
         )
        {
            this.m_fileSize = fileSize;
            this.m_completedSize = completedSize;
            this.m_transferSpeed = transferSpeed;
            this.m_fileOnPhone = fileOnPhone;
            this.m_fileOnPC = fileOnPC;
        }
    }
}
