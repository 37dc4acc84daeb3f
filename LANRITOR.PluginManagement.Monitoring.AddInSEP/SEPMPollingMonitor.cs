/*
 * Polls one device for the manager's service state over WMI and reports it to the host as a single
 * managed element keyed by the device guid. Poll reads the static context set by
 * MonitoringAddInSEP.Initialize, builds the element and its attributes, and passes the resulting
 * list to SyncronizeManagedElements for this device. The element is added to that list only when
 * the service query returns a row.
 */
using System;
using System.AddIn;
using System.Collections.Generic;
using System.Linq;
using AddInView = LANRITOR.PluginManagement.Monitoring.AddInView;
using SymantecEndpointProtection.Common;

namespace LANRITOR.PluginManagement.Monitoring.AddInSEP
{
    /// <summary>
    /// Created for the SEPMMonitor name; one instance serves one device.
    /// </summary>
    public class SEPMPollingMonitor : IPollingMonitor
    {
        private Guid _deviceGuid;
        public Guid DeviceGuid
        {
            get { return _deviceGuid; }
            set { _deviceGuid = value; }
        }

        public SEPMPollingMonitor(Guid deviceGuid)
        {
			DeviceGuid = deviceGuid;
        }
    
		public void Poll()
		{
			#region Poll device
			// The three checks short-circuit in order; if any fails, Poll returns before
			// SyncronizeManagedElements, so nothing is sent to the host for this poll.
			if (!(MonitoringAddInSEP.Context.IsDeviceUp(DeviceGuid)
					 && MonitoringAddInSEP.Context.IsWmiEnabled(DeviceGuid)
					 && MonitoringAddInSEP.Context.CheckWmi(DeviceGuid)))
				return;

			List<AddInView.ManagedElement> updatedMEs = new List<AddInView.ManagedElement>();
			IWmiProvider wmiProvider = MonitoringAddInSEP.Context.GetWmiProvider();
			
			#region Get sepm ME's

			// SEPM
			AddInView.LANRITORDataSet rValSepmServiceStatus = null;

			AddInView.ManagedElement mpSEPM;
			List<AddInView.ManagedElementAttribute> mpSEPM_MEAs;

			mpSEPM = new AddInView.ManagedElement();
			mpSEPM.ManagedElementTypeGuid = ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid;
			// A new element guid is made on every poll, and each attribute below copies it so that
			// they belong to this element.
			mpSEPM.ManagedElementGuid = Guid.NewGuid();
			mpSEPM.DateDiscovered = DateTime.UtcNow;
			mpSEPM_MEAs = mpSEPM.Attributes;

			AddInView.ManagedElementAttribute mea_den;		//den - device(guid)
			mea_den = new AddInView.ManagedElementAttribute();
			mea_den.ManagedElementGuid = mpSEPM.ManagedElementGuid;
			mea_den.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionManager.DeviceGuid;
			mea_den.Name = ManagedElementSymantecEndpointProtectionManager.DeviceGuid_AN;
			mea_den.Value = this.DeviceGuid;
			mea_den.DateCreated = DateTime.UtcNow;
			mea_den.DateModified = DateTime.UtcNow;
			mpSEPM_MEAs.Add(mea_den);
			#endregion

			#region Get common ME SEPM data (WMI)
			// Only the first row of the first table is read; if the query returns no table or no
			// rows, the element is never added and the sync call receives an empty list.
			rValSepmServiceStatus = wmiProvider.ExecuteWmiQuery(this.DeviceGuid, string.Format("Select State from Win32_Service where Name = '{0}'", ManagedElementSymantecEndpointProtectionManager.ServiceName));
			if (rValSepmServiceStatus.DataSetData.Tables.Count > 0 && rValSepmServiceStatus.DataSetData.Tables[0].Rows.Count > 0)
			{
				AddInView.ManagedElementAttribute mea_sep_ss;
				mea_sep_ss = new AddInView.ManagedElementAttribute();
				mea_sep_ss.ManagedElementGuid = mpSEPM.ManagedElementGuid;
				mea_sep_ss.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionManager.ServerStatus_ATG;
				mea_sep_ss.Name = ManagedElementSymantecEndpointProtectionManager.ServerStatus_AN;
				// DataRow gives DBNull rather than null for a missing value, and DBNull.ToString()
				// is empty, so both cases store an empty string.
				mea_sep_ss.Value = rValSepmServiceStatus.DataSetData.Tables[0].Rows[0]["State"] != null ? rValSepmServiceStatus.DataSetData.Tables[0].Rows[0]["State"].ToString() : string.Empty;
				mea_sep_ss.DateCreated = DateTime.UtcNow;
				mea_sep_ss.DateModified = DateTime.UtcNow;
				mpSEPM_MEAs.Add(mea_sep_ss);

				updatedMEs.Add(mpSEPM);
			}

			#endregion
			#endregion

			MonitoringAddInSEP.Context.SyncronizeManagedElements(ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid, this.DeviceGuid, updatedMEs);
		}

		public void Update(Dictionary<string, object> keyValuePairs)
        {
        }

        private class SEPM
        {
            private string _serverStatus;
            public string ServerStatus
            {
                get { return _serverStatus; }
                set { _serverStatus = value; }
            }
        }
	}
}
