using System;
using System.Collections.Generic;
using System.Linq;
using LANRITOR.PluginManagement.Monitoring.AddInSEP;
using LANRITOR.PluginManagement.Monitoring.AddInView;
using LANRITOR.PluginManagement.Monitoring.Host;
using SymantecEndpointProtection.Common;
using Xunit;

namespace LANRITOR.PluginManagement.Monitoring.Tests
{
    /// <summary>
    /// Runs the add-in with the stand-in host's context. The add-in keeps its context in a static,
    /// so these tests stay in one class, which xunit runs one test at a time.
    /// </summary>
    public class HostTests
    {
        private const string OpstateKey = @"LocalMachine\\Software\\Symantec\\Symantec Endpoint Protection\\CurrentVersion\\";
        /// <summary>
        /// These device guids are fixed so that the JSON text and the assertions name the same
        /// devices.
        /// </summary>
        private static readonly Guid ClientDevice = new Guid("a1000000-0000-4000-8000-000000000001");
        private static readonly Guid OtherDevice = new Guid("a1000000-0000-4000-8000-000000000002");

        /// <summary>
        /// This list is kept because the context and its WmiProvider hold the same list, so when a
        /// test flips Up or WmiEnabled or removes WMI rows, later polls see the change.
        /// </summary>
        private readonly List<Device> _devices;
        private readonly ApplicationContext _context;
        private readonly MonitoringAddInSEP _addIn = new MonitoringAddInSEP();

        /// <summary>
        /// xunit builds a new instance for each test, so every test starts from this device file
        /// and an empty store. In the JSON, numbers become DWORD values and strings become SZ
        /// values, and ClientDevice has no AVRunningStatus value.
        /// </summary>
        public HostTests()
        {
            _devices = Device.Load($$"""
            [
              { "Guid": "{{ClientDevice}}", "Up": true, "WmiEnabled": true,
                "Registry": { "{{OpstateKey}}public-opstate": { "Infected": 2, "ContentDownloadHealth": 0, "ASRunningStatus": 1,
                  "FWRunningStatus": 1, "LastServerIP": "192.0.2.10", "DeployTargetVersion": "14.3" } },
                "Wmi": { "Win32_Service": [ { "Name": "Spooler", "State": "Stopped" }, { "Name": "semsrv", "State": "Running" } ] } },
              { "Guid": "{{OtherDevice}}", "Up": true, "WmiEnabled": true,
                "Registry": { "{{OpstateKey}}Public-Opstate": { "Infected": 2 } } }
            ]
            """);
            _context = new ApplicationContext(_devices);
            // Initialize must come before any poll: it registers the element types, and
            // SyncronizeManagedElements looks its type up with an indexer that throws
            // KeyNotFoundException for an unregistered one.
            _addIn.Initialize(_context);
        }

        /// <summary>
        /// Polls once and returns the store entry for that type and device. The indexer throws
        /// KeyNotFoundException when nothing was ever stored for the pair, and an unsupported
        /// monitor type gives a null monitor, so this helper fits only polls that are expected to
        /// store.
        /// </summary>
        private List<ManagedElement> Poll(string monitorType, Guid device, Guid elementType)
        {
            _addIn.CreatePollingMonitor(device, monitorType).Poll();
            return _context.Store[(elementType, device)];
        }

        /// <summary>
        /// Maps attribute name to value; ToDictionary throws on a repeated name, so a duplicate
        /// attribute also fails the test.
        /// </summary>
        private static Dictionary<string, object> Values(ManagedElement element)
        {
            return element.Attributes.ToDictionary(a => a.Name, a => a.Value);
        }

        [Fact]
        public void InitializeRegistersBothElementTypesWithTheCommonIdentifiers()
        {
            ManagedElementType manager = _context.ElementTypes[ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid];
            Assert.Equal(ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeName, manager.Name);
            Assert.Equal(
                new Dictionary<Guid, string>
                {
                    [ManagedElementSymantecEndpointProtectionManager.DeviceGuid] = ManagedElementSymantecEndpointProtectionManager.DeviceGuid_AN,
                    [ManagedElementSymantecEndpointProtectionManager.ServerStatus_ATG] = ManagedElementSymantecEndpointProtectionManager.ServerStatus_AN,
                },
                manager.AttributeTypes.ToDictionary(a => a.Key, a => a.Value.Name));

            ManagedElementType client = _context.ElementTypes[ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid];
            Assert.Equal(ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeName, client.Name);
            Assert.Equal(
                new Dictionary<Guid, string>
                {
                    [ManagedElementSymantecEndpointProtectionClient.DeviceGuid] = ManagedElementSymantecEndpointProtectionClient.DeviceGuid_AN,
                    [ManagedElementSymantecEndpointProtectionClient.Infected_ATG] = ManagedElementSymantecEndpointProtectionClient.Infected_AN,
                    [ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_ATG] = ManagedElementSymantecEndpointProtectionClient.ContentDownloadHealth_AN,
                    [ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_ATG] = ManagedElementSymantecEndpointProtectionClient.PublicOpstateKeyPresent_AN,
                    [ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_ATG] = ManagedElementSymantecEndpointProtectionClient.AVRunningStatus_AN,
                    [ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_ATG] = ManagedElementSymantecEndpointProtectionClient.ASRunningStatus_AN,
                    [ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_ATG] = ManagedElementSymantecEndpointProtectionClient.FWRunningStatus_AN,
                    [ManagedElementSymantecEndpointProtectionClient.LastServerIP_ATG] = ManagedElementSymantecEndpointProtectionClient.LastServerIP_AN,
                    [ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_ATG] = ManagedElementSymantecEndpointProtectionClient.ClientVersionNumber_AN,
                    [ManagedElementSymantecEndpointProtectionClient.DataLastCollected_ATG] = ManagedElementSymantecEndpointProtectionClient.DataLastCollected_AN,
                },
                client.AttributeTypes.ToDictionary(a => a.Key, a => a.Value.Name));
        }

        [Fact]
        public void ClientPollReadsTheOpstateValuesOnlyUnderTheExactLowercaseKey()
        {
            // Registry numbers are expected back as strings: Infected 2 is expected as "2", while
            // PublicOpstateKeyPresent is the int 1. DeployTargetVersion 14.3 is expected under
            // ClientVersionNumber, and the absent AVRunningStatus as an empty string.
            ManagedElement element = Assert.Single(Poll("SEPMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid));
            Dictionary<string, object> values = Values(element);
            Assert.Equal(ClientDevice, values["DeviceGuid"]);
            Assert.Equal(1, values["PublicOpstateKeyPresent"]);
            Assert.Equal("2", values["Infected"]);
            Assert.Equal("0", values["ContentDownloadHealth"]);
            Assert.Equal("", values["AVRunningStatus"]);
            Assert.Equal("1", values["ASRunningStatus"]);
            Assert.Equal("192.0.2.10", values["LastServerIP"]);
            Assert.Equal("14.3", values["ClientVersionNumber"]);

            element = Assert.Single(Poll("SEPMonitor", OtherDevice, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid));
            values = Values(element);
            // The keys are compared as a sequence, so this also fixes the order of the three
            // attributes.
            Assert.Equal(new[] { "DeviceGuid", "DataLastCollected", "PublicOpstateKeyPresent" }, values.Keys);
            Assert.Equal(0, values["PublicOpstateKeyPresent"]);
        }

        [Fact]
        public void PollOfADeviceThatIsDownOrWithoutWmiKeepsWhatWasStored()
        {
            // Assert.Same below checks for the very element object stored by this first poll, so a
            // poll that stored newly built elements would fail.
            ManagedElement stored = Assert.Single(Poll("SEPMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid));

            _devices[0].Up = false;
            Assert.Same(stored, Assert.Single(Poll("SEPMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid)));
            // Up is restored first so that the WmiEnabled case is tested on its own.
            _devices[0].Up = true;
            _devices[0].WmiEnabled = false;
            Assert.Same(stored, Assert.Single(Poll("SEPMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionClient.ManagedElementTypeGuid)));

            // A manager poll of a down device that was never polled leaves no entry at all. The
            // Poll helper would throw on the missing key, so the monitor is called directly and
            // the test uses DoesNotContain.
            _devices[1].Up = false;
            _addIn.CreatePollingMonitor(OtherDevice, "SEPMMonitor").Poll();
            Assert.DoesNotContain((ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid, OtherDevice), _context.Store.Keys);
        }

        [Fact]
        public void ManagerPollStoresTheServiceStateAndEmptiesWithoutTheService()
        {
            // ServerStatus comes from the semsrv row of Win32_Service; Assert.Single shows that
            // the Spooler row yields no element.
            ManagedElement element = Assert.Single(Poll("SEPMMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid));
            Assert.Equal("Running", Values(element)["ServerStatus"]);
            Assert.Equal(ClientDevice, Values(element)["DeviceGuid"]);

            // Removing the semsrv row (index 1) leaves only Spooler. Unlike the down-device case,
            // this poll does replace the entry, with an empty list.
            _devices[0].Wmi["Win32_Service"].RemoveAt(1);
            Assert.Empty(Poll("SEPMMonitor", ClientDevice, ManagedElementSymantecEndpointProtectionManager.ManagedElementTypeGuid));
        }
    }
}
