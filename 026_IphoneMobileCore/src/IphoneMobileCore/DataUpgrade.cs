/*
 * Declares a uint-backed enumeration of named status codes and a delegate type for callbacks
 * invoked from native code. kAMDError gives names to raw numeric results, so managed code can
 * compare or log a result by name instead of by number. Zero means success. operation_callback
 * describes a cdecl function pointer that native code can call with one untyped pointer argument.
 */
namespace IphoneMobileCore
{
    using System.Runtime.InteropServices;
    using System.Xml.XPath;
    using Logger;
    using IDBTool;

    using log4net;

    /// <summary>
    /// The underlying type has to be uint because every failure value is above int.MaxValue
    /// (2147483647), so these constants would not fit an int-backed enum. Casting any raw unsigned
    /// result to kAMDError succeeds even when the value is not listed; such a value has no name and
    /// prints as its number.
    /// </summary>
    public enum kAMDError : uint
    {
        /// <summary>
        /// Zero is the single success code, and every other member names a failure, so a result
        /// check compares against this member.
        /// </summary>
        kAMDSuccess = 0,
        /// <summary>
        /// From here through kAMDAlreadyArchivedError the values climb by exactly one per member,
        /// from 3892314113 to 3892314202. Each value is set explicitly, so reordering lines changes
        /// nothing, but a new member must take a number no other member uses.
        /// </summary>
        kAMDUndefinedError = 3892314113,
        kAMDBadHeaderError = 3892314114,
        kAMDNoResourcesError = 3892314115,
        kAMDReadError = 3892314116,
        kAMDWriteError = 3892314117,
        kAMDUnknownPacketError = 3892314118,
        kAMDInvalidArgumentError = 3892314119,
        kAMDNotFoundError = 3892314120,
        kAMDIsDirectoryError = 3892314121,
        kAMDPermissionError = 3892314122,
        kAMDNotConnectedError = 3892314123,
        kAMDTimeOutError = 3892314124,
        kAMDOverrunError = 3892314125,
        kAMDEOFError = 3892314126,
        kAMDUnsupportedError = 3892314127,
        kAMDFileExistsError = 3892314128,
        kAMDBusyError = 3892314129,
        kAMDCryptoError = 3892314130,
        kAMDInvalidResponseError = 3892314131,
        kAMDMissingKeyError = 3892314132,
        kAMDMissingValueError = 3892314133,
        kAMDGetProhibitedError = 3892314134,
        kAMDSetProhibitedError = 3892314135,
        kAMDRemoveProhibitedError = 3892314136,
        kAMDImmutableValueError = 3892314137,
        kAMDPasswordProtectedError = 3892314138,
        kAMDMissingHostIDError = 3892314139,
        kAMDInvalidHostIDError = 3892314140,
        kAMDSessionActiveError = 3892314141,
        kAMDSessionInactiveError = 3892314142,
        kAMDMissingSessionIDError = 3892314143,
        kAMDInvalidSessionIDError = 3892314144,
        kAMDMissingServiceError = 3892314145,
        kAMDInvalidServiceError = 3892314146,
        kAMDInvalidCheckinError = 3892314147,
        kAMDCheckinTimeoutError = 3892314148,
        kAMDMissingPairRecordError = 3892314149,
        kAMDInvalidActivationRecordError = 3892314150,
        kAMDMissingActivationRecordError = 3892314151,
        kAMDWrongDroidError = 3892314152,
        kAMDSUVerificationError = 3892314153,
        kAMDSUPatchError = 3892314154,
        kAMDSUFirmwareError = 3892314155,
        kAMDProvisioningProfileNotValid = 3892314156,
        kAMDSendMessageError = 3892314157,
        kAMDReceiveMessageError = 3892314158,
        kAMDMissingOptionsError = 3892314159,
        kAMDMissingImageTypeError = 3892314160,
        kAMDDigestFailedError = 3892314161,
        kAMDStartServiceError = 3892314162,
        kAMDInvalidDiskImageError = 3892314163,
        kAMDMissingDigestError = 3892314164,
        kAMDMuxError = 3892314165,
        kAMDApplicationAlreadyInstalledError = 3892314166,
        kAMDApplicationMoveFailedError = 3892314167,
        kAMDApplicationSINFCaptureFailedError = 3892314168,
        kAMDApplicationSandboxFailedError = 3892314169,
        kAMDApplicationVerificationFailedError = 3892314170,
        kAMDArchiveDestructionFailedError = 3892314171,
        kAMDBundleVerificationFailedError = 3892314172,
        kAMDCarrierBundleCopyFailedError = 3892314173,
        kAMDCarrierBundleDirectoryCreationFailedError = 3892314174,
        kAMDCarrierBundleMissingSupportedSIMsError = 3892314175,
        kAMDCommCenterNotificationFailedError = 3892314176,
        kAMDContainerCreationFailedError = 3892314177,
        kAMDContainerP0wnFailedError = 3892314178,
        kAMDContainerRemovalFailedError = 3892314179,
        kAMDEmbeddedProfileInstallFailedError = 3892314180,
        kAMDErrorError = 3892314181,
        kAMDExecutableTwiddleFailedError = 3892314182,
        kAMDExistenceCheckFailedError = 3892314183,
        kAMDInstallMapUpdateFailedError = 3892314184,
        kAMDManifestCaptureFailedError = 3892314185,
        kAMDMapGenerationFailedError = 3892314186,
        kAMDMissingBundleExecutableError = 3892314187,
        kAMDMissingBundleIdentifierError = 3892314188,
        kAMDMissingBundlePathError = 3892314189,
        kAMDMissingContainerError = 3892314190,
        kAMDNotificationFailedError = 3892314191,
        kAMDPackageExtractionFailedError = 3892314192,
        kAMDPackageInspectionFailedError = 3892314193,
        kAMDPackageMoveFailedError = 3892314194,
        kAMDPathConversionFailedError = 3892314195,
        kAMDRestoreContainerFailedError = 3892314196,
        kAMDSeatbeltProfileRemovalFailedError = 3892314197,
        kAMDStageCreationFailedError = 3892314198,
        kAMDSymlinkFailedError = 3892314199,
        kAMDiTunesArtworkCaptureFailedError = 3892314200,
        kAMDiTunesMetadataCaptureFailedError = 3892314201,
        kAMDAlreadyArchivedError = 3892314202,
        /// <summary>
        /// This value breaks the run: it is 41 above kAMDAlreadyArchivedError (3892314243 -
        /// 3892314202), so codes in that gap have no name and appear only as numbers.
        /// </summary>
        kAMDProhibitedBySupervision = 3892314243
    }

    /// <summary>
    /// Cdecl makes the marshalled function pointer use the calling convention native code expects
    /// when it invokes the callback. The void* parameter makes the delegate unsafe and passes on
    /// whatever pointer the native caller supplies. A delegate instance handed to native code must
    /// stay referenced from managed code while native code may still call it, because the function
    /// pointer alone does not keep it from being garbage collected.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal unsafe delegate void operation_callback(void* cd);
}
