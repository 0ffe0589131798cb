/*
 * Stands in for a real pedelec. Instead of opening a CAN or BLE link, it emits the interface
 * status events a real connection would, with fixed sleeps between them, and serves parameters
 * through a simulated transaction controller. The constructor picks the processing delay by
 * connection type and loads default parameter values from an XML file. Connect starts the base
 * class's bike-init routine on a background thread, then reports CONNECTING and CONNECTED. The
 * init hooks fill the motor controller and user interface from the XML, and answer battery
 * detection with a fixed value after one transaction delay.
 */
using MelroVel.Interface;
using Selravo.ParameterInterface;
using Selravo.Programs.Brabemex.Connection;
using Selravo.Programs.Brabemex.Pedelec2_5G;
using System;
using System.Threading;

namespace Selravo.Programs.Brabemex.SimulatedBike
{
    public class SimulatedPedelec : Pedelec
    {
        /// <summary>
        /// Holds the XML defaults, loaded once in the constructor; the init hooks apply them to
        /// each device.
        /// </summary>
        private SimulatedPedelecDefaultValues defaultValues;
        /// <summary>
        /// A new thread is created on each Connect call; as a background thread it does not keep
        /// the process alive on exit.
        /// </summary>
        private Thread bikeInitThread;


        //Simulation delays are set here
        private int SIMULATION_CAN_CONNECTION_DELAY = 200;
        /// <summary>
        /// All delays are in milliseconds as passed to Thread.Sleep; the connect and disconnect
        /// delays block whoever calls Connect or Disconnect.
        /// </summary>
        private int SIMULATION_CAN_DISCONNECT_DELAY = 200;
        private int SIMULATION_CAN_PARAMETER_TRANSACTION_PROCESS_DELAY = 20;
        /// <summary>
        /// BLE values are several times the CAN ones (1200 ms against 200 ms to connect), so each
        /// step of a simulated BLE session takes longer.
        /// </summary>
        private int SIMULATION_BLE_CONNECTION_DELAY = 1200;
        private int SIMULATION_BLE_DISCONNECT_DELAY = 600;
        private int SIMULATION_BLE_PARAMETER_TRANSACTION_PROCESS_DELAY = 60;

        /// <summary>
        /// bikeValuesFile is loaded right away, so a missing or malformed file makes construction
        /// throw before any status is reported.
        /// </summary>
        public SimulatedPedelec(BikeConnection.ConnectionType simulatedConnectionType, string bikeValuesFile, Action pedelecInitateCompleted) 
        {
            _pedelecInitateCompleted = pedelecInitateCompleted;
            // No real data interface exists; status changes are pushed by calling the base handler
            // directly with a null sender.
            _dataInterface = null;
            _dataInterfaceConnectedWaitHandle = new ManualResetEvent(false);
            defaultValues = new SimulatedPedelecDefaultValues(bikeValuesFile);
            // Reports the starting state under the target name SIMULATION: NOT_AVAILABLE, with
            // NOT_AVAILABLE as the previous state.
            _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATION", DataInterfaceState.NOT_AVAILABLE, DataInterfaceState.NOT_AVAILABLE));

            switch (simulatedConnectionType)
            {
                case BikeConnection.ConnectionType.CONNECTION_CAN_BUS:
                    // The chosen per-request delay goes to the controller, so each parameter
                    // transaction is slowed the same way: 20 ms on CAN, 60 ms on BLE.
                    _transactionController = new SimulatedTransactionController(simulatedConnectionType, SIMULATION_CAN_PARAMETER_TRANSACTION_PROCESS_DELAY);
                    break;
                case BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE:
                    _transactionController = new SimulatedTransactionController(simulatedConnectionType, SIMULATION_BLE_PARAMETER_TRANSACTION_PROCESS_DELAY);
                    break;
            }

            // Built on the controller created in the switch above, so it must come after that
            // switch.
            _parameterInterfaceController = new ParameterInterfaceController(_transactionController);
        }

        public override void Connect()
        {
            // Reset clears any signal left from an earlier connection, so anything waiting on the
            // handle blocks until it is set again.
            _dataInterfaceConnectedWaitHandle.Reset();

            // The init thread starts before the status events below, so it is already running when
            // CONNECTED is reported.
            bikeInitThread = new Thread(() => { WaitForConnectionAndInitializeBike(); });
            bikeInitThread.Name = "Bike init thread";
            bikeInitThread.IsBackground = true;
            bikeInitThread.Start();

            // Emits the same transition pair a real link would: CONNECTING from NOT_AVAILABLE,
            // then CONNECTED from CONNECTING after the delay, while the calling thread sleeps in
            // between.
            switch (_transactionController.GetTypeOfConnection())
            {
                case BikeConnection.ConnectionType.CONNECTION_CAN_BUS:
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-CAN", DataInterfaceState.CONNECTING, DataInterfaceState.NOT_AVAILABLE));
                    Thread.Sleep(SIMULATION_CAN_CONNECTION_DELAY);
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-CAN", DataInterfaceState.CONNECTED, DataInterfaceState.CONNECTING));
                    break;
                case BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE:
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-BLE", DataInterfaceState.CONNECTING, DataInterfaceState.NOT_AVAILABLE));
                    Thread.Sleep(SIMULATION_BLE_CONNECTION_DELAY);
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-BLE", DataInterfaceState.CONNECTED, DataInterfaceState.CONNECTING));
                    break;
            }

        }

        public override void Disconnect()
        {
            // Mirrors Connect: DISCONNECTING from CONNECTED, then NOT_AVAILABLE after the delay,
            // and only then the base Disconnect.
            switch (_transactionController.GetTypeOfConnection())
            {
                case BikeConnection.ConnectionType.CONNECTION_CAN_BUS:
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-CAN", DataInterfaceState.DISCONNECTING, DataInterfaceState.CONNECTED));
                    Thread.Sleep(SIMULATION_CAN_DISCONNECT_DELAY);
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-CAN", DataInterfaceState.NOT_AVAILABLE, DataInterfaceState.DISCONNECTING));
                    break;
                case BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE:
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-BLE", DataInterfaceState.DISCONNECTING, DataInterfaceState.CONNECTED));
                    Thread.Sleep(SIMULATION_BLE_DISCONNECT_DELAY);
                    _dataInterface_NewInterfaceStatus(null, FakeDataInterfaceStatusEventArgs("SIMULATED-BLE", DataInterfaceState.NOT_AVAILABLE, DataInterfaceState.DISCONNECTING));
                    break;
            }

            base.Disconnect();
        }

        /// <summary>
        /// Builds a new/previous status pair that shares one target name; the two remaining status
        /// fields are left null.
        /// </summary>
        private DataInterfaceStatusEventArgs FakeDataInterfaceStatusEventArgs(string interfaceTarget, DataInterfaceState newState, DataInterfaceState previousState)
        {
            return new DataInterfaceStatusEventArgs(
            new DataInterfaceStatus(interfaceTarget, newState, null, null),
            new DataInterfaceStatus(interfaceTarget, previousState, null, null)
            );
        }

        /// <summary>
        /// Sleeps one transaction delay to mimic a request round trip, then answers with a fixed
        /// value boxed as object.
        /// </summary>
        protected internal override object BatteryV2DetectHook()
        {
            switch (_transactionController.GetTypeOfConnection())
            {
                case BikeConnection.ConnectionType.CONNECTION_CAN_BUS:
                    Thread.Sleep(SIMULATION_CAN_PARAMETER_TRANSACTION_PROCESS_DELAY);
                    break;
                case BikeConnection.ConnectionType.CONNECTION_BLE_DEVICE:
                    Thread.Sleep(SIMULATION_BLE_PARAMETER_TRANSACTION_PROCESS_DELAY);
                    break;
            }

            // The value is cast to UInt16 before boxing, so a caller that unboxes it must use that
            // type.
            return (UInt16)0x002A;
        }

        /// <summary>
        /// Overwrites the motor controller's local parameter state with the XML defaults instead of
        /// reading it from a bike.
        /// </summary>
        protected internal override void MotorControllerInitHook()
        {
            defaultValues.SetSimulatedControllerValues(motorController);
        }

        /// <summary>
        /// Same as the motor controller hook, applied to the user interface device.
        /// </summary>
        protected internal override void UserInterfaceInitHook()
        {
            defaultValues.SetSimulatedHMIValues(userInterface);
        }

    }
}
