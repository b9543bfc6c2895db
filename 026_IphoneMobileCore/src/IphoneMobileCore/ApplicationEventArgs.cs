/*
 * Event data for application install progress that pairs a stage value with an
 * Installapp_CurProgress carrying error details and amounts. Two constructors build a new progress
 * object from the error values they are given, and the third stores the caller's object as it is.
 */
using System;

namespace IphoneMobileCore
{
    public class ApplicationEventArgs : EventArgs
    {
        private InstallapplicationProgress m_progress;
        private Installapp_CurProgress m_Installapp_CurProgress;

        public InstallapplicationProgress InstallProgress
        {
            get { return m_progress; }
        }
        public Installapp_CurProgress Install_CurProgress
        {
            get { return m_Installapp_CurProgress; }
        }

        /// <summary>
        /// Sets the error number to 0, so listeners get only the message, and Total and Cur keep
        /// their default of 0.
        /// </summary>
        public ApplicationEventArgs(InstallapplicationProgress progress, string LastErrMsg) 
        {
            m_progress = progress;
            m_Installapp_CurProgress = new Installapp_CurProgress();
            m_Installapp_CurProgress.m_LastErrMsg = LastErrMsg;
            m_Installapp_CurProgress.m_LastErrNumber = 0;
        }
        public ApplicationEventArgs(InstallapplicationProgress progress, int LastErrNumber, string LastErrMsg)
        {
            m_progress = InstallapplicationProgress.NotStart;
            m_progress = progress;
            m_Installapp_CurProgress = new Installapp_CurProgress();
            m_Installapp_CurProgress.m_LastErrMsg = LastErrMsg;
            m_Installapp_CurProgress.m_LastErrNumber = LastErrNumber;
        }
        /// <summary>
        /// Stores the caller's reference, so later changes the caller makes to cur_progress show
        /// through Install_CurProgress.
        /// </summary>
        public ApplicationEventArgs(InstallapplicationProgress progress, Installapp_CurProgress cur_progress)
        {
            m_progress = progress;
            m_Installapp_CurProgress = cur_progress;
        }
    } // end ApplicationEventArgs
}
