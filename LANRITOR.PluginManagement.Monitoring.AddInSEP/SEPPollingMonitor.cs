/*
 * Polls one device for the endpoint protection client's state by reading its registry over WMI,
 * and reports it to the host as one managed element. It first applies the same guard as the
 * manager monitor: the device must be up, WMI must be enabled and the WMI check must pass. Poll
 * then lists the names under the client's CurrentVersion key to decide whether the public-opstate
 * values can be read. The element always gets three attributes: the device guid, the collection
 * time and a 0 or 1 key-present flag. It gets seven more, read from that subkey, only when the
 * subkey exists, and is then synchronized for this device under the client element type.
 */
using System;
using System.AddIn;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using AddInView = LANRITOR.PluginManagement.Monitoring.AddInView;
using SymantecEndpointProtection.Common;

namespace LANRITOR.PluginManagement.Monitoring.AddInSEP
{
    /// <summary>
    /// Created for the SEPMonitor name; one instance serves one device.
    /// </summary>
    public class SEPPollingMonitor : IPollingMonitor
    {
        private Guid _deviceGuid;
        public Guid DeviceGuid
        {
            get { return _deviceGuid; }
            set { _deviceGuid = value; }
        }

        /// <summary>
        /// Only stores the device guid; no remote call happens until Poll.
        /// </summary>
        public SEPPollingMonitor(Guid deviceGuid)
        {
			DeviceGuid = deviceGuid;
        }
    
    	public void Poll()
		{
			#region Poll device
			// Short-circuits in order; a failing check returns before any registry read and before
			// SyncronizeManagedElements, so nothing is reported for this poll.
			if (!(MonitoringAddInSEP.Context.IsDeviceUp(DeviceGuid)
					 && MonitoringAddInSEP.Context.IsWmiEnabled(DeviceGuid)
					 && MonitoringAddInSEP.Context.CheckWmi(DeviceGuid)))
				return;
			
			// The provider is fetched once and reused for the key listing and all seven value
			// reads.
			IWmiProvider wmiProvider = MonitoringAddInSEP.Context.GetWmiProvider();
			List<AddInView.ManagedElement> updatedMEs = new List<AddInView.ManagedElement>();

			#region Get common registry keys
			
			// The names returned here decide whether the public-opstate block below runs.
			string[] pubKeys = wmiProvider.EnumRegistryKeys(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion");
			// A null result counts as the subkey being absent. Contains is the LINQ extension with
			// the default string comparer, so a returned name must equal public-opstate exactly,
			// case included.
			bool isPublicOpStateKeyExist = (pubKeys != null) && pubKeys.Contains("public-opstate");
			

			AddInView.ManagedElement mpSEP;
			List<AddInView.ManagedElementAttribute> mpSEP_MEAs;

			mpSEP = new AddInView.ManagedElement();
			mpSEP.ManagedElementTypeGuid = ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid;
			// Each poll creates a new element guid; every attribute copies it so the host can tie
			// the attributes to this element.
			mpSEP.ManagedElementGuid = Guid.NewGuid();
			mpSEP.DateDiscovered = DateTime.UtcNow;
			mpSEP_MEAs = mpSEP.Attributes;

			AddInView.ManagedElementAttribute mea_den;		//den - device(guid)
			mea_den = new AddInView.ManagedElementAttribute();
			mea_den.ManagedElementGuid = mpSEP.ManagedElementGuid;
			mea_den.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.DeviceGuid;
			mea_den.Name = ManagedElementSymantecEndpointProtectionClient.DeviceGuid_AN;
			mea_den.Value = this.DeviceGuid;
			mea_den.DateCreated = DateTime.UtcNow;
			mea_den.DateModified = DateTime.UtcNow;
			mpSEP_MEAs.Add(mea_den);

			AddInView.ManagedElementAttribute mea_date;		//dl - last data collection (datetime)
			mea_date = new AddInView.ManagedElementAttribute();
			mea_date.ManagedElementGuid = mpSEP.ManagedElementGuid;
			mea_date.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.DataLastCollected_ATG;
			mea_date.Name = ManagedElementSymantecEndpointProtectionClient.DataLastCollected_AN;
			// Set to the poll time in UTC, so each poll that passes the guard records when it ran
			// even when the public-opstate values are missing.
			mea_date.Value = DateTime.UtcNow;
			mea_date.DateCreated = DateTime.UtcNow;
			mea_date.DateModified = DateTime.UtcNow;
			mpSEP_MEAs.Add(mea_date);

			AddInView.ManagedElementAttribute mea_oks;		//oks - public opstate key is exist (int)
			mea_oks = new AddInView.ManagedElementAttribute();
			mea_oks.ManagedElementGuid = mpSEP.ManagedElementGuid;
			mea_oks.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_ATG;
			mea_oks.Name = ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_AN;
			// Stored as the int 1 or 0 rather than a bool, for example 1 when the subkey name was
			// found.
			mea_oks.Value = isPublicOpStateKeyExist ? 1 : 0;
			mea_oks.DateCreated = DateTime.UtcNow;
			mea_oks.DateModified = DateTime.UtcNow;
			mpSEP_MEAs.Add(mea_oks);

			#endregion

			#region Get sep_key_public-opstate use data
			// check have or not regitry key : "Software\\Symantec\\Symantec Endpoint Protection\\CurrentVersion\\Public-Opstate"
			if (isPublicOpStateKeyExist)
			{
				// All seven values are read before any attribute is built, each as a separate
				// remote call against the same subkey path; five are DWORDs and two are strings.
				uint rValInfected = 0, rValContentDownloadHealth = 0, rValAvRunningStatus = 0, rValAsRunningStatus = 0, rValFwRunningStatus = 0;
				string rValLastServerIP = null, rValClientVersion = null;

				rValInfected = wmiProvider.GetDWORDRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "Infected");
				rValContentDownloadHealth = wmiProvider.GetDWORDRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "ContentDownloadHealth");
				rValAvRunningStatus = wmiProvider.GetDWORDRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "AVRunningStatus");
				rValAsRunningStatus = wmiProvider.GetDWORDRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "ASRunningStatus");
				rValFwRunningStatus = wmiProvider.GetDWORDRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "FWRunningStatus");
				rValLastServerIP = wmiProvider.GetSZRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "LastServerIP");
				// The DeployTargetVersion value is what gets stored under the client version
				// attribute below.
				rValClientVersion = wmiProvider.GetSZRegistryValue(this.DeviceGuid, RegistryHive.LocalMachine, @"Software\Symantec\Symantec Endpoint Protection\CurrentVersion\Public-Opstate", "DeployTargetVersion");

					AddInView.ManagedElementAttribute mea_inf;	//pf_inf - infected (uint)
					mea_inf = new AddInView.ManagedElementAttribute();
					mea_inf.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_inf.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.Infected_ATG;
					mea_inf.Name = ManagedElementSymantecEndpointProtectionClient.Infected_AN;
					// A DWORD read equal to uint.MaxValue is stored as an empty string; any other
					// value is stored as decimal text, for example 0 becomes "0". The next four
					// attributes follow the same rule.
					mea_inf.Value = rValInfected != uint.MaxValue ? rValInfected.ToString() : string.Empty;
					mea_inf.DateCreated = DateTime.UtcNow;
					mea_inf.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_inf);

					AddInView.ManagedElementAttribute mea_cdh;	//pf_cdh - content downloaded (uint)
					mea_cdh = new AddInView.ManagedElementAttribute();
					mea_cdh.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_cdh.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_ATG;
					mea_cdh.Name = ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_AN;
					mea_cdh.Value = rValContentDownloadHealth != uint.MaxValue ? rValContentDownloadHealth.ToString() : string.Empty;
					mea_cdh.DateCreated = DateTime.UtcNow;
					mea_cdh.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_cdh);

					AddInView.ManagedElementAttribute mea_avs;	//pf_avs - av status (uint)
					mea_avs = new AddInView.ManagedElementAttribute();
					mea_avs.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_avs.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_ATG;
					mea_avs.Name = ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_AN;
					mea_avs.Value = rValAvRunningStatus != uint.MaxValue ? rValAvRunningStatus.ToString() : string.Empty;
					mea_avs.DateCreated = DateTime.UtcNow;
					mea_avs.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_avs);

					AddInView.ManagedElementAttribute mea_as;	//pf_as -  アクティブスキャン (uint)
					mea_as = new AddInView.ManagedElementAttribute();
					mea_as.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_as.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_ATG;
					mea_as.Name = ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_AN;
					mea_as.Value = rValAsRunningStatus != uint.MaxValue ? rValAsRunningStatus.ToString() : string.Empty;
					mea_as.DateCreated = DateTime.UtcNow;
					mea_as.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_as);

					AddInView.ManagedElementAttribute mea_fs;	//pf_fs - firewall status (uint)
					mea_fs = new AddInView.ManagedElementAttribute();
					mea_fs.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_fs.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_ATG;
					mea_fs.Name = ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_AN;
					mea_fs.Value = rValFwRunningStatus != uint.MaxValue ? rValFwRunningStatus.ToString() : string.Empty;
					mea_fs.DateCreated = DateTime.UtcNow;
					mea_fs.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_fs);

					AddInView.ManagedElementAttribute mea_lsip; //lsip - last server ip (string)
					mea_lsip = new AddInView.ManagedElementAttribute();
					mea_lsip.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_lsip.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.LastServerIP_ATG;
					mea_lsip.Name = ManagedElementSymantecEndpointProtectionClient.LastServerIP_AN;
					// A null or empty registry string is stored as an empty string, so the value
					// is never null.
					mea_lsip.Value = !string.IsNullOrEmpty(rValLastServerIP) ? rValLastServerIP : string.Empty;
					mea_lsip.DateCreated = DateTime.UtcNow;
					mea_lsip.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_lsip);

					AddInView.ManagedElementAttribute mea_cvn;	// (string)
					mea_cvn = new AddInView.ManagedElementAttribute();
					mea_cvn.ManagedElementGuid = mpSEP.ManagedElementGuid;
					mea_cvn.ManagedElementAttributeTypeGuid = ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_ATG;
					mea_cvn.Name = ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_AN;
					mea_cvn.Value = !string.IsNullOrEmpty(rValClientVersion) ? rValClientVersion : string.Empty;
					mea_cvn.DateCreated = DateTime.UtcNow;
					mea_cvn.DateModified = DateTime.UtcNow;
					mpSEP_MEAs.Add(mea_cvn);
			}
			#endregion
			// Added whether or not the subkey existed, so once the guard passes the list always
			// holds exactly one element, with either three or ten attributes.
			updatedMEs.Add(mpSEP);
			#endregion

			// Passes the client element type guid and the device guid with the list; the manager
			// monitor makes the same call with its own type guid.
			MonitoringAddInSEP.Context.SyncronizeManagedElements(ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid, this.DeviceGuid, updatedMEs);
		}

		public void Update(Dictionary<string, object> keyValuePairs)
        {
        }
    }
}
