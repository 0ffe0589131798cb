/*
 * Defines the contracts for data links: a common interface for connection management, status
 * events, configuration, statistics and a transmit sniffer hook, plus two specialisations, one
 * exchanging discrete messages and one carrying a raw byte stream. Delegates fix the signatures of
 * the status, message, stream-data, sniffer and device-selection events. Two further interfaces
 * cover a device-selection dialog and a control that reads and writes an IDataInterfaceConfig.
 */
using System;

namespace MelroVel.Interface
{
    public interface IDataInterfaceMessage
    {
        /// <summary>
        /// Restated so that every message type promises a text form; UniversalDataMessage gives hex
        /// pairs.
        /// </summary>
        string ToString();
    }

    public delegate void DeviceSelectedEvent(IDataInterfaceDeviceSelectDialog sender, object selectedDevice);

    public delegate void InterfaceStatusEvent(IDataInterface sender, DataInterfaceStatusEventArgs e);
    public delegate void MessageReceived(IMessageBasedDataInterface sender, IDataInterfaceMessage message);
    public delegate void StreamDataReceived(IStreamBasedDataInterface sender, byte[] data);

    public delegate void InterfaceSnifferHook(IDataInterface sender, Object data);
    

    public interface IDataInterface
    {
        // Connection management
        void Connect();
        void Disconnect();
        /// <summary>
        /// UniversalDataInterface raises this with both the new and the previous status, only when
        /// they differ or an update is forced.
        /// </summary>
        event InterfaceStatusEvent NewInterfaceStatus;
        DataInterfaceStatus GetStatus();

        // Configuration management
        String InterfaceTargetIdentification { get; }
        IDataInterfaceConfig GetConfigurationObject();

        // Statistics
        DataInterfaceStatistics GetStatistics();

        // Sniffer support.
        event InterfaceSnifferHook SnifferTransmitHook;
    }

    /// <summary>
    /// Message = Discrete, fixed length(min/max)
    /// </summary>
    public interface IMessageBasedDataInterface : IDataInterface
    {
        event MessageReceived NewMessageReceived;

        bool SendMessage(IDataInterfaceMessage message);

        Type GetMessageType();
    }

    /// <summary>
    /// Streams = continues stream of data
    /// </summary>
    public interface IStreamBasedDataInterface : IDataInterface
    {
        event StreamDataReceived DataReceived;
        void WriteData(byte[] data);
    }

    public interface IDataInterfaceDeviceSelectDialog
    {
        event DeviceSelectedEvent DeviceSelected;
        void Dispose();
    }

    public interface IDataInterfaceConfigControl
    {
        void SetDataInterfaceConfig(IDataInterfaceConfig configOptions);
        IDataInterfaceConfig GetDataInterfaceConfig();

        /// <summary>
        /// Instruct control to show/hide advanced connection settings
        /// </summary>
        void ShowAdvancedSettings(bool show);
    }
}
