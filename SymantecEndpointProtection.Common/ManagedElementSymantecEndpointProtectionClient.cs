namespace SymantecEndpointProtection.Common
{
    using System;

    /// <summary>
    /// Holds the type name, type GUID and attribute name/GUID pairs that describe an endpoint
    /// protection client as a managed element. Attribute names follow the "_AN" suffix and their
    /// GUIDs the "_ATG" suffix, and each name pairs with the GUID declared right after it. The
    /// names are const, so referencing assemblies copy them in at build time and a change reaches
    /// them only once they are rebuilt. The GUIDs are static readonly and are read at run time.
    /// Changing a string or GUID breaks the match with any data already stored under the old value.
    /// DeviceGuid breaks the suffix pattern and differs from the manager's DeviceGuid, so the two
    /// classes must not be swapped. ClientVersionNumber_ATG is written in lower case, and Guid
    /// parsing ignores case, so it equals the upper-case form.
    /// </summary>
    public class ManagedElementSymantecEndpointProtectionClient
    {
        /// <summary>
        /// ManagedElementTypeName = "SymantecEndpointProtectionClient"
        /// </summary>
        public const string ManagedElementTypeName = "SymantecEndpointProtectionClient";

        /// <summary>
        /// ManagedElementTypeGuid = "EC085094-CB5E-425B-A822-2E457188055E"
        /// </summary>
        public static readonly Guid ManagedElementTypeGuid = new Guid("EC085094-CB5E-425B-A822-2E457188055E");

        /// <summary>
        /// Infected_AN = "Infected"
        /// </summary>
        public const string Infected_AN = "Infected";

        /// <summary>
        /// Infected_ATG = "91451FDC-EFC6-4A3C-AE88-52B754F4AEEB"
        /// </summary>
        public static readonly Guid Infected_ATG = new Guid("91451FDC-EFC6-4A3C-AE88-52B754F4AEEB");

        /// <summary>
        /// ContentDownloadHealth_AN = "ContentDownloadHealth"
        /// </summary>
        public const string ContentDownloadHealth_AN = "ContentDownloadHealth";

        /// <summary>
        /// ContentDownloadHealth_ATG = "1D220544-DA97-498F-9A7D-C437FBEBE78A"
        /// </summary>
        public static readonly Guid ContentDownloadHealth_ATG = new Guid("1D220544-DA97-498F-9A7D-C437FBEBE78A");

        /// <summary>
        /// PublicOpstateKeyPresent_AN = "PublicOpstateKeyPresent"
        /// </summary>
        public const string PublicOpstateKeyPresent_AN = "PublicOpstateKeyPresent";

        /// <summary>
        /// PublicOpstateKeyPresent_ATG = "AB6A37E3-1AD8-488F-ADAF-E4F19E798B87"
        /// </summary>
        public static readonly Guid PublicOpstateKeyPresent_ATG = new Guid("AB6A37E3-1AD8-488F-ADAF-E4F19E798B87");

        /// <summary>
        /// AVRunningStatus_AN = "AVRunningStatus"
        /// </summary>
        public const string AVRunningStatus_AN = "AVRunningStatus";

        /// <summary>
        /// AVRunningStatus_ATG = "ECB36CE0-BDEC-417A-8DB0-7AB3B931E181"
        /// </summary>
        public static readonly Guid AVRunningStatus_ATG = new Guid("ECB36CE0-BDEC-417A-8DB0-7AB3B931E181");

        /// <summary>
        /// ASRunningStatus_AN = "ASRunningStatus"
        /// </summary>
        public const string ASRunningStatus_AN = "ASRunningStatus";

        /// <summary>
        /// ASRunningStatus_ATG = "A5AA0C78-05F8-4110-BD8B-E8D5F0DD9654"
        /// </summary>
        public static readonly Guid ASRunningStatus_ATG = new Guid("A5AA0C78-05F8-4110-BD8B-E8D5F0DD9654");

        /// <summary>
        /// FWRunningStatus_AN = "FWRunningStatus"
        /// </summary>
        public const string FWRunningStatus_AN = "FWRunningStatus";

        /// <summary>
        /// FWRunningStatus_ATG = "93403C5A-AB2D-4EF0-B2FD-6D4BF53CDE1F"
        /// </summary>
        public static readonly Guid FWRunningStatus_ATG = new Guid("93403C5A-AB2D-4EF0-B2FD-6D4BF53CDE1F");

        /// <summary>
        /// LastServerIP_AN = "LastServerIP"
        /// </summary>
        public const string LastServerIP_AN = "LastServerIP";

        /// <summary>
        /// LastServerIP_ATG = "37544817-6B88-4ED0-A1F1-548709070383"
        /// </summary>
        public static readonly Guid LastServerIP_ATG = new Guid("37544817-6B88-4ED0-A1F1-548709070383");

        /// <summary>
        /// ClientVersionNumber_AN = "ClientVersionNumber"
        /// </summary>
        public const string ClientVersionNumber_AN = "ClientVersionNumber";

        /// <summary>
        /// ClientVersionNumber_ATG = "04dacf52-9b26-43fc-ba92-9910149d5dfc"
        /// </summary>
        public static readonly Guid ClientVersionNumber_ATG = new Guid("04dacf52-9b26-43fc-ba92-9910149d5dfc");

        /// <summary>
        /// DataLastCollected_AN = "DataLastCollected"
        /// </summary>
        public const string DataLastCollected_AN = "DataLastCollected";

        /// <summary>
        /// DataLastCollected_ATG = "0042DE30-2694-4E9F-9749-91AAB20E0EBD"
        /// </summary>
        public static readonly Guid DataLastCollected_ATG = new Guid("0042DE30-2694-4E9F-9749-91AAB20E0EBD");

        /// <summary>
        /// DeviceGuid_AN = "DeviceGuid"
        /// </summary>
        public const string DeviceGuid_AN = "DeviceGuid";

        /// <summary>
        /// DeviceGuid = "8E48D82E-6D7A-463D-8419-EC2654337C7E"
        /// </summary>
        public static readonly Guid DeviceGuid = new Guid("8E48D82E-6D7A-463D-8419-EC2654337C7E");
    }
}
