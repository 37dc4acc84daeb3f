using System;
using System.AddIn;
using System.Collections.Generic;
using AddInView = LANRITOR.PluginManagement.Monitoring.AddInView;
using SymantecEndpointProtection.Common;

namespace LANRITOR.PluginManagement.Monitoring.AddInSEP
{
    /// <summary>
    /// Add-in entry point for the monitoring host. It registers the manager and client element
    /// types and creates one polling monitor per monitored object and monitor type.
    /// </summary>
    [AddIn("Level Platforms Add-in SEP")]
    public class MonitoringAddInSEP : IMonitoringAddIn
    {
        /// <summary>
        /// Static, so every monitor instance reaches the host through the context set in
        /// Initialize. Poll dereferences it without a null check, so Initialize must run before any
        /// monitor polls.
        /// </summary>
        private static IApplicationContext _context;
        public static IApplicationContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        #region IAddIn3 Members
        public void Initialize(IApplicationContext context)
        {
            // Store the context before the type inserts below, since those calls go through the
            // Context property.
            Context = context;

            // types SEPm
            Context.InsertManagedElementType(new Guid("8ED4BDCA-5176-443C-BA9B-96F1BF1A643A"), "SymantecEndpointProtectionManager", (int)AddInView.LogicalRelationshipType.Normal);
            // DeviceGuid is indexed Unique for the manager type, so the store holds one manager
            // element per device.
            Context.InsertManagedElementAttributeType(new Guid("83C363F9-ECB0-43D5-B1BD-3CAD6CAEC161"), new Guid("8ED4BDCA-5176-443C-BA9B-96F1BF1A643A"), "DeviceGuid", (int)AddInView.IndexType.Unique, (int)AddInView.GroupByType.None, "System.Guid", (int)AddInView.DataTypeSize.Unlimited, "uniqueidentifier");
            // The service State string is kept in nvarchar(64).
            Context.InsertManagedElementAttributeType(new Guid("632B928F-5B4F-4FAE-8EDB-1B82F18B9879"), new Guid("8ED4BDCA-5176-443C-BA9B-96F1BF1A643A"), "ServerStatus", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(64)");

            // type sep
            Context.InsertManagedElementType(new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "SymantecEndpointProtectionClient", (int)AddInView.LogicalRelationshipType.Normal);
            // DeviceGuid is also unique per device for the client type. SEPPollingMonitor fills it
            // with the polled device's guid.
            Context.InsertManagedElementAttributeType(new Guid("8E48D82E-6D7A-463D-8419-EC2654337C7E"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "DeviceGuid", (int)AddInView.IndexType.Unique, (int)AddInView.GroupByType.None, "System.Guid", (int)AddInView.DataTypeSize.Unlimited, "uniqueidentifier");
            // The five status attributes are stored as strings of at most five characters. Poll
            // writes the decimal form of a registry DWORD, or an empty string when the read gave
            // uint.MaxValue.
            Context.InsertManagedElementAttributeType(new Guid("91451FDC-EFC6-4A3C-AE88-52B754F4AEEB"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "Infected", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(new Guid("1D220544-DA97-498F-9A7D-C437FBEBE78A"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "ContentDownloadHealth", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            // This is the only client attribute typed as an integer. Poll always writes 1 or 0
            // here, even when the other registry values are not read.
            Context.InsertManagedElementAttributeType(new Guid("AB6A37E3-1AD8-488F-ADAF-E4F19E798B87"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "PublicOpstateKeyPresent", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.UInt32", (int)AddInView.DataTypeSize.Unlimited, "int");
            Context.InsertManagedElementAttributeType(new Guid("ECB36CE0-BDEC-417A-8DB0-7AB3B931E181"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "AVRunningStatus", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(new Guid("A5AA0C78-05F8-4110-BD8B-E8D5F0DD9654"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "ASRunningStatus", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(new Guid("93403C5A-AB2D-4EF0-B2FD-6D4BF53CDE1F"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "FWRunningStatus", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(new Guid("37544817-6B88-4ED0-A1F1-548709070383"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "LastServerIP", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(1000)");
            // The attribute is named ClientVersionNumber, but Poll fills it from the
            // DeployTargetVersion registry value.
            Context.InsertManagedElementAttributeType(new Guid("04dacf52-9b26-43fc-ba92-9910149d5dfc"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "ClientVersionNumber", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(1000)");
            Context.InsertManagedElementAttributeType(new Guid("0042DE30-2694-4E9F-9749-91AAB20E0EBD"), new Guid("EC085094-CB5E-425B-A822-2E457188055E"), "DataLastCollected", (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.DateTime", (int)AddInView.DataTypeSize.Unlimited, "DateTime)");
        }


        /// <summary>
        /// Matching is case-insensitive, so "sepmonitor" also selects the client monitor. Any type
        /// outside GetSupportedMonitorTypes returns null.
        /// </summary>
        public IPollingMonitor CreatePollingMonitor(Guid monitoredObjectGuid, string monitorType)
        {
            if (string.Compare(monitorType, "SEPMonitor", true) == 0)
            {
                return new SEPPollingMonitor(monitoredObjectGuid);
            }
            else if (string.Compare(monitorType, "SEPMMonitor", true) == 0)
            {
                return new SEPMPollingMonitor(monitoredObjectGuid);
            }
            else
            {
                return null;
            }
        }
        #endregion

        public Version GetVersion()
        {
            return new Version("1.0.0.0");
        }

        public string GetPluginTypeName()
        {
            return "SEPPlugin";
        }

        /// <summary>
        /// These names must match the strings compared in CreatePollingMonitor. Adding one here
        /// without a matching branch there makes CreatePollingMonitor return null for it.
        /// </summary>
        public List<string> GetSupportedMonitorTypes()
        {
            List<string> supportedMonitorTypes = new List<string>();
            supportedMonitorTypes.Add("SEPMonitor");
            supportedMonitorTypes.Add("SEPMMonitor");
            return supportedMonitorTypes;
        }
    }
}
