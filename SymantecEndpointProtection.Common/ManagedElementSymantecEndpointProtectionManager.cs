namespace SymantecEndpointProtection.Common
{
    using System;

    /// <summary>
    /// Holds the identifiers for the management server element, kept in the same name/GUID pairing
    /// as the client class. DeviceGuid_AN is the same string as on the client, but DeviceGuid is a
    /// different GUID. ServiceName is a plain service name, not an attribute, so it has no paired
    /// GUID. Because it is const, callers that compiled against it keep the old value until they
    /// are rebuilt.
    /// </summary>
    public class ManagedElementSymantecEndpointProtectionManager
    {
        /// <summary>
        /// ManagedElementTypeName = "SymantecEndpointProtectionManager"
        /// </summary>
        public const string ManagedElementTypeName = "SymantecEndpointProtectionManager";

        /// <summary>
        /// ManagedElementTypeGuid = "8ED4BDCA-5176-443C-BA9B-96F1BF1A643A"
        /// </summary>
        public static readonly Guid ManagedElementTypeGuid = new Guid("8ED4BDCA-5176-443C-BA9B-96F1BF1A643A");

        /// <summary>
        /// DeviceGuid_AN = "DeviceGuid"
        /// </summary>
        public const string DeviceGuid_AN = "DeviceGuid";

        /// <summary>
        /// DeviceGuid = "83C363F9-ECB0-43D5-B1BD-3CAD6CAEC161"
        /// </summary>
        public static readonly Guid DeviceGuid = new Guid("83C363F9-ECB0-43D5-B1BD-3CAD6CAEC161");

        /// <summary>
        /// ServerStatus_AN = "ServerStatus"
        /// </summary>
        public const string ServerStatus_AN = "ServerStatus";

        /// <summary>
        /// ServerStatus_ATG = "632B928F-5B4F-4FAE-8EDB-1B82F18B9879"
        /// </summary>
        public static readonly Guid ServerStatus_ATG = new Guid("632B928F-5B4F-4FAE-8EDB-1B82F18B9879");

        /// <summary>
        /// ServiceName = "semsrv"
        /// </summary>
        public const string ServiceName = "semsrv";
    }
}
