// Stand-in for the monitoring host program: loads the add-in, hands it the application context,
// polls each device of the device file with the monitors assigned to it and prints what is stored.
using System;
using System.AddIn;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LANRITOR.PluginManagement.Monitoring.AddInSEP;
using LANRITOR.PluginManagement.Monitoring.AddInView;

namespace LANRITOR.PluginManagement.Monitoring.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: dotnet run --project stubs/MonitoringHost -- <device file>");
                return 2;
            }
            List<Device> devices = Device.Load(File.ReadAllText(args[0]));
            ApplicationContext context = new ApplicationContext(devices);

            IMonitoringAddIn addIn = new MonitoringAddInSEP();
            addIn.Initialize(context);
            Console.WriteLine($"Add-in '{typeof(MonitoringAddInSEP).GetCustomAttribute<AddInAttribute>().Name}': {addIn.GetPluginTypeName()} {addIn.GetVersion()}");
            Console.WriteLine($"Monitor types: {string.Join(", ", addIn.GetSupportedMonitorTypes())}");
            foreach (KeyValuePair<Guid, ManagedElementType> type in context.ElementTypes)
            {
                Console.WriteLine($"Element type {type.Value.Name} {type.Key}");
                foreach (KeyValuePair<Guid, ManagedElementAttributeType> attribute in type.Value.AttributeTypes)
                    Console.WriteLine($"  {attribute.Value.Name} {attribute.Key} {attribute.Value.DataType} {attribute.Value.SqlDataType}");
            }

            foreach (Device device in devices)
            {
                foreach (string monitorType in device.Monitors)
                {
                    IPollingMonitor monitor = addIn.CreatePollingMonitor(device.Guid, monitorType);
                    if (monitor == null)
                        Console.WriteLine($"No monitor exists for type {monitorType} on device {device.Guid}");
                    else
                        monitor.Poll();
                }
            }

            foreach (KeyValuePair<(Guid TypeGuid, Guid DeviceGuid), List<ManagedElement>> stored in context.Store)
            {
                Console.WriteLine($"{context.ElementTypes[stored.Key.TypeGuid].Name} on device {stored.Key.DeviceGuid}: {stored.Value.Count} element(s)");
                foreach (ManagedElement element in stored.Value)
                {
                    Console.WriteLine($"  Element {element.ManagedElementGuid}");
                    foreach (ManagedElementAttribute attribute in element.Attributes)
                        Console.WriteLine($"    {attribute.Name} = {attribute.Value}");
                }
            }
            return 0;
        }
    }
}
