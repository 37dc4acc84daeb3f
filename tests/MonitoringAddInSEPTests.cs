/*
 * Checks the add-in's monitor factory and identity without a host: no Initialize call or known
 * device is needed to create monitors.
 */
using System;
using LANRITOR.PluginManagement.Monitoring.AddInSEP;
using Xunit;

namespace LANRITOR.PluginManagement.Monitoring.Tests
{
    public class MonitoringAddInSEPTests
    {
        [Fact]
        public void CreatePollingMonitorGivesAMonitorForEachSupportedTypeIgnoringCase()
        {
            MonitoringAddInSEP addIn = new MonitoringAddInSEP();

            // Monitor type names match regardless of case, an unknown type gives null rather than
            // throwing, and every name from GetSupportedMonitorTypes must yield a monitor.
            Assert.IsType<SEPPollingMonitor>(addIn.CreatePollingMonitor(Guid.NewGuid(), "sepmonitor"));
            Assert.IsType<SEPMPollingMonitor>(addIn.CreatePollingMonitor(Guid.NewGuid(), "SEPMMONITOR"));
            Assert.Null(addIn.CreatePollingMonitor(Guid.NewGuid(), "PrinterMonitor"));
            Assert.All(addIn.GetSupportedMonitorTypes(), type => Assert.NotNull(addIn.CreatePollingMonitor(Guid.NewGuid(), type)));
            Assert.Equal("SEPPlugin", addIn.GetPluginTypeName());
            Assert.Equal(new Version(1, 0, 0, 0), addIn.GetVersion());
        }
    }
}
