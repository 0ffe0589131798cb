/*
 * Keeps a static registry of bike connection providers and looks them up by connection type.
 * LoadAvailableBikeConnections builds the list with the built-in CAN provider first. On Windows 10
 * or later it then adds each provider type found in a plugin assembly. Both query methods scan the
 * list in insertion order, so the first provider reporting a type is the one used. Loading must
 * run before any query, because the list is null until then.
 */
using Selravo.Datainterfaces.PEAKCANInterface;
using MelroVel.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Selravo.Programs.Brabemex.Connection
{
    public static class BikeConnection
    {
        public enum ConnectionType { CONNECTION_CAN_BUS, CONNECTION_BLE_DEVICE };

        private static List<IBikeConnection> availableBikeConnections;

        public static void LoadAvailableBikeConnections()
        {
            // A new list is created on every call, so reloading replaces the earlier providers
            // instead of adding duplicates.
            availableBikeConnections = new List<IBikeConnection>();

            availableBikeConnections.Add(new BikeConnectionCAN());
            if (IsWindows10OrHigher())
            {
                LoadBikeConnectionPlugin("BluetoothBike.dll");
            }
        }

        public static bool IsConnectiontypeAvailable(ConnectionType connectionType)
        {
            foreach (IBikeConnection bikeConnection in availableBikeConnections)
            {
                if (bikeConnection.GetConnectionType() == connectionType) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Returns the config of the first matching connection; throws for types not loaded.
        /// </summary>
        public static IDataInterfaceConfig GetConnectionDataInterfaceSettings(ConnectionType connectionType)
        {
            foreach (IBikeConnection bikeConnection in availableBikeConnections)
            {
                if (bikeConnection.GetConnectionType() == connectionType) { return bikeConnection.GetDataInterfaceConfig(); }
            }
            // This is reached when no loaded provider reports the type, for example
            // CONNECTION_BLE_DEVICE when the plugin was not loaded.
            throw new Exception("Unsupported connection type");
        }

        private static bool IsWindows10OrHigher()
        {
            string osDescription = RuntimeInformation.OSDescription;
            // Only the description text is checked: a string containing any of the three names
            // returns true, and every other description, including non-Windows systems, returns
            // false.
            if (osDescription.Contains("Microsoft Windows 10") || osDescription.Contains("Microsoft Windows 11") || osDescription.Contains("Microsoft Windows 12"))
            {
                return true;
            }
            return false;
        }

        private static void LoadBikeConnectionPlugin(string dllFile)
        {
            // The plugin is looked for beside the executing assembly, and a missing file is
            // skipped without error.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + dllFile;
            if (File.Exists(path))
            {
                Assembly assemblyPlugin = Assembly.LoadFile(path);
                if (assemblyPlugin != null)
                {
                    // Each type assignable to IBikeConnection is created through its parameterless
                    // constructor. A plugin type that reports CONNECTION_CAN_BUS sits after the
                    // built-in one, so lookups never return it.
                    for (int i = 0; i < assemblyPlugin.GetTypes().Length; ++i)
                    {
                        Type type = (Type)assemblyPlugin.GetTypes().GetValue(i);
                        if (typeof(IBikeConnection).IsAssignableFrom(type))
                        {
                            IBikeConnection plugin = (IBikeConnection)Activator.CreateInstance(type);
                            availableBikeConnections.Add(plugin);
                        }
                    }
                }
            }
        }
    }
}
