/*
 * Registers the manager and client element types and their attribute columns with the host, and
 * hands out polling monitors by monitor-type name. Initialize stores the host context in a static
 * property that both monitor classes read on every poll, so it must run before any monitor is
 * polled, or their first use of Context throws a NullReferenceException. CreatePollingMonitor and
 * GetSupportedMonitorTypes share the same two names: SEPMonitor for the client monitor and
 * SEPMMonitor for the manager monitor. Each call builds a new monitor bound to the device guid it
 * will poll.
 */
using System;
using System.AddIn;
using System.Collections.Generic;
using AddInView = LANRITOR.PluginManagement.Monitoring.AddInView;
using SymantecEndpointProtection.Common;

namespace LANRITOR.PluginManagement.Monitoring.AddInSEP
{
    /// <summary>
    /// The string passed to AddIn is the add-in name that System.AddIn discovery reports for this
    /// class.
    /// </summary>
    [AddIn("Level Platforms Add-in SEP")]
    public class MonitoringAddInSEP : IMonitoringAddIn
    {
        /// <summary>
        /// Static, so one context is shared by this add-in and every monitor it creates; a second
        /// Initialize call replaces it for all of them at once.
        /// </summary>
        private static IApplicationContext _context;
        public static IApplicationContext Context
        {
            get { return _context; }
            set { _context = value; }
        }

        #region IMonitoringAddIn Members
        /// <summary>
        /// Declares two element types, each with a DeviceGuid attribute indexed as unique plus its
        /// status attributes, and links every attribute type to its element type by passing that
        /// type's guid. Each element type is inserted before its attributes. Each attribute call
        /// pairs a CLR type name with a SQL column type, for example nvarchar(5) for the short
        /// status strings and nvarchar(1000) for the server address and version text.
        /// </summary>
        public void Initialize(IApplicationContext context)
        {
            // Set first because every Insert call that follows goes through the static property.
            Context = context;

            // types SEPm
            Context.InsertManagedElementType(ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeName, (int)AddInView.LogicalRelationshipType.Normal);
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionManager.DeviceGuid, ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionManager.DeviceGuid_AN, (int)AddInView.IndexType.Unique, (int)AddInView.GroupByType.None, "System.Guid", (int)AddInView.DataTypeSize.Unlimited, "uniqueidentifier");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionManager.ServerStatus_ATG, ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionManager.ServerStatus_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(64)");

            // type sep
            Context.InsertManagedElementType(ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeName, (int)AddInView.LogicalRelationshipType.Normal);
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.DeviceGuid, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.DeviceGuid_AN, (int)AddInView.IndexType.Unique, (int)AddInView.GroupByType.None, "System.Guid", (int)AddInView.DataTypeSize.Unlimited, "uniqueidentifier");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.Infected_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.Infected_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.UInt32", (int)AddInView.DataTypeSize.Unlimited, "int");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(5)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.LastServerIP_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.LastServerIP_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(1000)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.String", (int)AddInView.DataTypeSize.Unlimited, "nvarchar(1000)");
            Context.InsertManagedElementAttributeType(ManagedElementSymantecEndpointProtectionClient.DataLastCollected_ATG, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, ManagedElementSymantecEndpointProtectionClient.DataLastCollected_AN, (int)AddInView.IndexType.None, (int)AddInView.GroupByType.None, "System.DateTime", (int)AddInView.DataTypeSize.Unlimited, "DateTime)");
        }


        /// <summary>
        /// Matches monitorType with string.Compare and ignoreCase true, so sepmonitor yields a
        /// client monitor and SEPMMONITOR a manager monitor. Any other name, including null, makes
        /// Compare return nonzero and the method returns null, so callers must check the result.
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
        /// Builds a new list on every call, so a caller that changes it does not affect later
        /// calls; its two entries are exactly the names CreatePollingMonitor accepts.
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
