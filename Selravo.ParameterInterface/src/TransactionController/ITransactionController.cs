using System;
using MelroVel.Interface;
using MelroVel.Diagnostic; // For debug interface

namespace Selravo.ParameterInterface.TransactionController 
{
    /// <summary>
    /// Defines a method that uses the Controller functionality
    /// </summary>
    /// <param name="sender">The transaction controller instance</param>
    /// <param name="data">The object data for the event</param>
    public delegate void DebugDataEvent(ITransactionController sender, Object data);

    /// <summary>
    /// Interface for Parameter communication transaction controllers (Transport layer)
    /// 
    /// These are responsible for converting Parameter written values into transactions that can be transcieved and receiveed across a transaction interface, and dispatch the events for each new value from Transactions.
    /// </summary>
    public interface ITransactionController : IObjectDebugOutput
    {
        /// <summary>
        /// Time since last transaction received was processed on the transcieve thread
        /// 
        /// Used by communication master to determine if the device is online or lost
        /// </summary>
        DateTime LastTransactionReceived { get; set; }

        /// <summary>
        /// Time since last transaction waas sent out as written by the local parameters
        /// 
        /// </summary>
        DateTime LastTransactionTransmitted { get; set; }


        /// <summary>
        /// Called to write a value
        /// </summary>
        /// <param name="p">The parameter to write</param>
        void DoWriteTransaction(Parameter p);

        /// <summary>
        /// Called to read the value at the destination
        /// </summary>
        /// <param name="p">The parameter to read</param>
        void DoReadTransaction(Parameter p, Byte[] readParameter = null);
        
        /// <summary>
        /// Event for the reception of a new parameter
        /// </summary>
        event NewParameterValue NewParameterValueReceived;

        /// <summary>
        /// The interface using this instance
        /// </summary>
        /// <returns>The instance of this controllers interface</returns>
        IDataInterface GetDataInterface();

        /// <summary>
        /// The shown code gives no contract for this member beyond its name.
        /// </summary>
        void DiscardAllTransactions();

        /// <summary>
        /// Dispose all resources and stops connection thread if running.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Occurs when new debug data has been received by the transaction controller
        /// </summary>
        event DebugDataEvent DebugNewDataReceived;

        /// <summary>
        /// Occurs when new debug data has been transmitted by the transaction controller
        /// </summary>
        event DebugDataEvent DebugNewDataTransmitted;

    }

/// <summary>
    /// This delegate is used to wrap functions capable of being a New Parameter Value event handler
    /// </summary>
    /// <param name="sender">The instance emitting the event</param>
    /// <param name="args">The event arguments containing a Parameter</param>
    public delegate void NewParameterValue(ITransactionController sender, ParameterValueEventArgs args);
}
