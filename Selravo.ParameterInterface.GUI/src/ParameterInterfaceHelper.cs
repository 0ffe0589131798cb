using RalvoLix.Helper;
using System;
using System.Linq;
using System.Windows.Forms;

namespace Selravo.ParameterInterface.GUI
{
    /// <summary>
    /// Helper class to engage interface with GUI Elements
    /// </summary>
    public class ParameterInterfaceHelper
    {
        /// <summary>
        /// Removes all Parameter Control Bindings from current Form
        /// </summary>
        /// <param name="form"></param>
        public static void RemoveAllParameterControlBindings(Form form)
        {
            // A null form throws NullReferenceException here, before any control is visited.
            RemoveAllParameterBindingsRecursively(form.Controls);
        }

        /// <summary>
        /// Removes all Parameter Controls Bindings from all Child Controls from container control
        /// </summary>
        /// <param name="containerControl"></param>
        public static void RemoveAllParameterControlBindings(Control containerControl)
        {
            // Only the children of the container are visited, not the container itself, so a
            // parameter control passed in directly stays bound.
            RemoveAllParameterBindingsRecursively(containerControl.Controls);
        }

        /// <summary>
        /// Remove all parameter bindings recursively
        /// </summary>
        /// <param name="controlCollection"></param>
        private static void RemoveAllParameterBindingsRecursively(Control.ControlCollection controlCollection)
        {
            // The binding is set to null before Clear runs, so clearing cannot act on the
            // parameter that was bound. A control of neither type is left untouched.
            Action<Control> action = (control) =>
            {
                // Handle binded parameter controls
                if (control is Controls.ParameterEditControl)
                {
                    ((Controls.ParameterEditControl)control).ParameterBinding = null; //Remove parameter
                    ((Controls.ParameterEditControl)control).Clear(); // Clear Content
                }

                // Handle parameter monitoring
                if (control is Controls.ParameterMonitoringControl)
                {
                    // Remove Monitoring Items
                    ((Controls.ParameterMonitoringControl)control).MonitoringItems = null;
                }

            };

            // The traversal order and depth come from GUIHelper.RecursivelyIterateControls; this
            // method only supplies the per-control action.
            GUIHelper.RecursivelyIterateControls(controlCollection, action);

        }

        /// <summary>
        /// Reads all bound parameters 
        /// </summary>
        /// <param name="form"></param>
        public static void RefreshAllParameterControlBoundParameters(Form form)
        {
            // Only a Form is accepted here; there is no overload that refreshes a single panel.
            RefreshAllParameterBindingsRecursively(form.Controls);
        }

        /// <summary>
        /// Refresh all ParameterBindings recursive
        /// </summary>
        /// <param name="controlCollection"></param>
        private static void RefreshAllParameterBindingsRecursively(Control.ControlCollection controlCollection)
        {
            // The else-if means a control of both types would be handled only as an edit control.
            // Edit controls with a null binding are skipped rather than read.
            Action<Control> action = (control) =>
            {
                // Handle binded parameter controls
                if (control is Controls.ParameterEditControl)
                {
                    // Handled bound Parameter Edit Controls
                    if (((Controls.ParameterEditControl)control).ParameterBinding != null)
                    {
                        // Read Parameter
                        ((Controls.ParameterEditControl)control).ParameterBinding.Read();
                    }

                }
                else if (control is Controls.ParameterMonitoringControl)
                {
                    // A monitoring control with no items is skipped, so it is never read; after
                    // RemoveAllParameterControlBindings every monitoring control lands here.
                    if (((Controls.ParameterMonitoringControl)control).MonitoringItems != null)
                    {
                        // Handle Parameter Monitoring Controls
                        foreach (Controls.ParameterMonitoringControl.ParameterMonitoringItem parameterMonitoringItem in ((Controls.ParameterMonitoringControl)control).MonitoringItems)
                        {
                            // read back and update label
                            parameterMonitoringItem._parameter.Read();
                        }
                    }
                    
                }

            };

            // Each Read call goes to the device, so this walks the whole tree and reads one
            // parameter per bound editor and per monitoring item.
            GUIHelper.RecursivelyIterateControls(controlCollection, action);
        }
    }
}
