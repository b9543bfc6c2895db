/*
 * Builds a log file name from a user path, a description and the current time, then uploads it
 * through UploadBugLog and reports success as a boolean.
 */
#pragma warning disable 1591

using System;
using Tools;

namespace BugLogUploader
{
    internal static class BugLogUploadProgram
    {
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
[STAThread]
private static void Main(string[] args)
{
  // With fewer than two arguments the program exits without uploading.
  if (args.Length < 2)
    return;
  string userPath = args[0];
  string description = args[1];
  BugLogUploadProgram.SubmitBugLog(userPath, description);
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public static bool SubmitBugLog(string userPath, string description)
{
  try
  {
    UploadBugLog uploadBugLog = new UploadBugLog();
    // Path, description and timestamp are format arguments 0, 1 and 2.
    uploadBugLog.LogFileName = string.Format(StringDecoder.Decode(0), (object) userPath, (object) description, (object) DateTime.Now.ToString(StringDecoder.Decode(26)));
    string empty = string.Empty;
    return uploadBugLog.UploadFile(ref empty);
  }
  catch (Exception ex)
  {
    // Any exception is logged and turned into false rather than propagated.
    Logger.Logger.GetLogger(StringDecoder.Decode(60)).Error((object) StringDecoder.Decode(94), ex);
    return false;
  }
}
    }
}
