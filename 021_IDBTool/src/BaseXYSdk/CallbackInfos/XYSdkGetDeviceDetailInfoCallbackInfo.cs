/*
 * Holds a device's property set from one callback payload, read with Json.NET: each property is
 * bound to the JSON key named in its JsonProperty attribute. A key the payload lacks leaves the
 * property at its default, which is null for the strings and false for IsOver. Every value except
 * IsOver is kept as text, so any number, flag, address or version must be parsed by whoever reads
 * the object.
 */
using System;
using Newtonsoft.Json;

namespace IDBTool.BaseXYSdk.CallbackInfos
{
    public class XYSdkGetDeviceDetailInfoCallbackInfo : XYSdkBaseCallbackInfo
    {
        /// <summary>
        /// This key starts with a lowercase letter, while most other keys in this class match their
        /// property names exactly; the attribute string, not the property name, decides which key
        /// is read and written.
        /// </summary>
        [JsonProperty("deviceconnectId")]
        public string DeviceConnectId { get; set; }
        [JsonProperty("ActivationState")]
        public string ActivationState { get; set; }
        [JsonProperty("ActivationStateAcknowledged")]
        public string ActivationStateAcknowledged { get; set; }
        [JsonProperty("BasebandActivationTicketVersion")]
        public string BasebandActivationTicketVersion { get; set; }
        [JsonProperty("BasebandCertId")]
        public string BasebandCertId { get; set; }
        [JsonProperty("BasebandMasterKeyHash")]
        public string BasebandMasterKeyHash { get; set; }
        [JsonProperty("BasebandStatus")]
        public string BasebandStatus { get; set; }
        [JsonProperty("BasebandVersion")]
        public string BasebandVersion { get; set; }
        [JsonProperty("BluetoothAddress")]
        public string BluetoothAddress { get; set; }
        /// <summary>
        /// BoardId, ChipID, CertID and similar identifiers stay strings, so no numeric parsing or
        /// range check happens when they are read.
        /// </summary>
        [JsonProperty("BoardId")]
        public string BoardId { get; set; }
        [JsonProperty("BrickState")]
        public string BrickState { get; set; }
        [JsonProperty("BuildVersion")]
        public string BuildVersion { get; set; }
        [JsonProperty("CPUArchitecture")]
        public string CPUArchitecture { get; set; }
        [JsonProperty("CertID")]
        public string CertID { get; set; }
        [JsonProperty("ChipID")]
        public string ChipID { get; set; }
        [JsonProperty("DeviceClass")]
        public string DeviceClass { get; set; }
        [JsonProperty("DeviceColor")]
        public string DeviceColor { get; set; }
        [JsonProperty("DeviceName")]
        public string DeviceName { get; set; }
        [JsonProperty("DieID")]
        public string DieID { get; set; }
        [JsonProperty("EthernetAddress")]
        public string EthernetAddress { get; set; }
        [JsonProperty("FirmwareVersion")]
        public string FirmwareVersion { get; set; }
        [JsonProperty("FusingStatus")]
        public string FusingStatus { get; set; }
        [JsonProperty("HardwareModel")]
        public string HardwareModel { get; set; }
        [JsonProperty("HardwarePlatform")]
        public string HardwarePlatform { get; set; }
        /// <summary>
        /// HostAttached, PasswordProtected and TrustedHostAttached look like flags but are strings;
        /// code testing them must compare text rather than rely on a bool.
        /// </summary>
        [JsonProperty("HostAttached")]
        public string HostAttached { get; set; }
        [JsonProperty("IntegratedCircuitCardIdentity")]
        public string IntegratedCircuitCardIdentity { get; set; }
        /// <summary>
        /// IMEI and IMSI are C# names that abbreviate their much longer keys; renaming either
        /// property keeps the binding, while editing the attribute string breaks it.
        /// </summary>
        [JsonProperty("InternationalMobileEquipmentIdentity")]
        public string IMEI { get; set; }
        [JsonProperty("InternationalMobileSubscriberIdentity")]
        public string IMSI { get; set; }
        [JsonProperty("MLBSerialNumber")]
        public string MLBSerialNumber { get; set; }
        [JsonProperty("MobileEquipmentIdentifier")]
        public string MobileEquipmentIdentifier { get; set; }
        [JsonProperty("MobileSubscriberCountryCode")]
        public string MobileSubscriberCountryCode { get; set; }
        [JsonProperty("MobileSubscriberNetworkCode")]
        public string MobileSubscriberNetworkCode { get; set; }
        [JsonProperty("ModelNumber")]
        public string ModelNumber { get; set; }
        [JsonProperty("PartitionType")]
        public string PartitionType { get; set; }
        [JsonProperty("PasswordProtected")]
        public string PasswordProtected { get; set; }
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber { get; set; }
        [JsonProperty("ProductName")]
        public string ProductName { get; set; }
        [JsonProperty("ProductType")]
        public string ProductType { get; set; }
        [JsonProperty("ProductVersion")]
        public string ProductVersion { get; set; }
        [JsonProperty("ProductionSOC")]
        public string ProductionSOC { get; set; }
        [JsonProperty("ProtocolVersion")]
        public string ProtocolVersion { get; set; }
        [JsonProperty("RegionInfo")]
        public string RegionInfo { get; set; }
        [JsonProperty("SBLockdownEverRegisteredKey")]
        public string SBLockdownEverRegisteredKey { get; set; }
        [JsonProperty("SIMStatus")]
        public string SIMStatus { get; set; }
        [JsonProperty("SIMTrayStatus")]
        public string SIMTrayStatus { get; set; }
        [JsonProperty("SerialNumber")]
        public string SerialNumber { get; set; }
        [JsonProperty("SoftwareBundleVersion")]
        public string SoftwareBundleVersion { get; set; }
        [JsonProperty("TelephonyCapability")]
        public string TelephonyCapability { get; set; }
        /// <summary>
        /// TimeZone is the raw text from the payload; nothing here turns it into a TimeZoneInfo.
        /// </summary>
        [JsonProperty("TimeZone")]
        public string TimeZone { get; set; }
        [JsonProperty("TrustedHostAttached")]
        public string TrustedHostAttached { get; set; }
        [JsonProperty("UniqueChipID")]
        public string UniqueChipID { get; set; }
        [JsonProperty("UniqueDeviceID")]
        public string UniqueDeviceID { get; set; }
        [JsonProperty("UseRaptorCerts")]
        public string UseRaptorCerts { get; set; }
        /// <summary>
        /// Uses24HourClock is text as well, so a caller must parse it before treating it as a
        /// setting.
        /// </summary>
        [JsonProperty("Uses24HourClock")]
        public string Uses24HourClock { get; set; }
        [JsonProperty("WiFiAddress")]
        public string WiFiAddress { get; set; }
        [JsonProperty("WirelessBoardSerialNumber")]
        public string WirelessBoardSerialNumber { get; set; }
        /// <summary>
        /// IsOver is the only bool in the class and uses the same isover key as the other callback
        /// types; when the payload omits it, it reads as false.
        /// </summary>
        [JsonProperty("isover")]
        public bool IsOver { get; set; }
        /// <summary>
        /// The kCTPostponement properties keep the lowercase k prefix of their keys as their C#
        /// names, breaking the PascalCase of the rest; renaming them is safe as long as the
        /// attribute strings stay.
        /// </summary>
        [JsonProperty("kCTPostponementInfoPRIVersion")]
        public string kCTPostponementInfoPRIVersion { get; set; }
        [JsonProperty("kCTPostponementInfoPRLName")]
        public string kCTPostponementInfoPRLName { get; set; }
        [JsonProperty("kCTPostponementInfoServiceProvisioningState")]
        public string kCTPostponementInfoServiceProvisioningState { get; set; }
        [JsonProperty("kCTPostponementStatus")]
        public string kCTPostponementStatus { get; set; }

    }
}
