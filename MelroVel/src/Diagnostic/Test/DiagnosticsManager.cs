using System;
using System.Collections.Generic;
using System.Threading;
using System.Timers;
using System.IO;

namespace MelroVel.Diagnostic.Test
{
    /// <summary>
    /// Runs registered diagnostic checks on one background thread at a fixed interval and answers
    /// queries about which are active.
    /// </summary>
    public class DiagnosticsManager
    {
        /*Diag List*/
        List<DiagnosticTestItem> DiagnosticTestItems;

        /* Object pointer that provides defined element with current application status (must be set at construction) */
        object _contextObject;

        /* Background thread to do test-run and thread-stop */
        Thread backgroundRefreshThread;
        /// <summary>
        /// Volatile so the worker sees the stop request without locking.
        /// </summary>
        volatile bool mustExit;
        /// <summary>
        /// The interval in milliseconds; replaced by each start.
        /// </summary>
        int diagnosticTestInterval = 1000;

        /* Event for run finished (average interface status query) */
        public event DiagnusticRunCompleteEvent DiagnosticRunComplete;
        /// <summary>
        /// Raised on the worker thread after every full pass.
        /// </summary>
        public delegate void DiagnusticRunCompleteEvent(DiagnosticsManager sender);

        public DiagnosticsManager(object context)
        {
            _contextObject = context;
            DiagnosticTestItems = new List<DiagnosticTestItem>();
        }

        /* Start run of all diagnostics in background thread */
        public void StartDiagnosticChecking(int checkInterval)
        {
            // Locking on this means outside code that locks the manager can block start and stop.
            lock (this) // lock object to avoid conflict start/stop requests
            {
                // A second start while running is ignored, and its new interval is not applied.
                if (backgroundRefreshThread == null)
                {
                    diagnosticTestInterval = checkInterval;
                    // Reset before the thread starts so an earlier stop does not end the new run.
                    mustExit = false;

                    backgroundRefreshThread = new Thread(DiagnosticTestThread);

                    backgroundRefreshThread.Name = "DiagnosticsManagerTestThread";
                    backgroundRefreshThread.IsBackground = true; // allow main thread to exit with thread active
                    backgroundRefreshThread.Start();
                }
            }
        }

        /* Stop of all diagnostics in background thread*/
        public void StopDiagnosticChecking()
        {
            lock (this) // lock object to avoid conflict start/stop requests
            {
                // Signal thread to exit
                mustExit = true;

                if (backgroundRefreshThread != null)
                {
                    try
                    {
                        // A thread still in Sleep after 100 ms is woken by Interrupt, which the
                        // worker's catch turns into an exit; one that ended by then gets none, as
                        // under Mono an interrupt that reaches a thread as it ends kills the
                        // process. Another 100 ms, then the thread is forced down.
                        if (!backgroundRefreshThread.Join(100))
                        {
                            backgroundRefreshThread.Interrupt();
                            if (!backgroundRefreshThread.Join(100))
                                backgroundRefreshThread.Abort();
                        }
                        // Skipped if Abort throws, leaving the old thread referenced so a later
                        // start does nothing.
                        backgroundRefreshThread = null;
                    }
                    catch
                    {
                        // Ignore exception
                    }
                }
            }
        }

        /* Run all diagnostics repeatedly in background thread */
        private void DiagnosticTestThread()
        {
            try
            {
                /* Do test checks until exit is signaled */
                while (!mustExit)
                {
                    // Holding the list lock during a whole pass means slow checks block Add and
                    // every query.
                    lock (DiagnosticTestItems)
                    {
                        foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                        {
                            // The check runs the user callback, which gets the context object
                            // given at construction.
                            diagnostic.DoDiagnosticCheck(_contextObject);

                            // Check exit while doing test run
                            if (mustExit)
                                return;
                        }
                    }

                    /* Notify completion */
                    try
                    {
                        DiagnosticRunComplete?.Invoke(this);
                    }
                    catch (Exception)
                    {
                        // Subscriber exception must not end the checking loop
                    }

                    /* Wait for next check */
                    Thread.Sleep(diagnosticTestInterval);
                }
            }
            catch
            {
                // Thread stop use as exit, ignore exception 
            }
        }

        /* Add diagnostic check to be executed when running all diagnostics */
        public void AddInformativeDiagnostic(DiagnosticTestItem diagInfo)
        {
            // Duplicates are allowed; ID lookups return the first match.
            lock (DiagnosticTestItems)
            {
                DiagnosticTestItems.Add(diagInfo);
            }
        }

        /// <summary>
        /// Returns the first item with that ID, or null.
        /// </summary>
        public DiagnosticTestItem GetDiagnosticTestItemByID(int id)
        {
            lock (DiagnosticTestItems)
            {
                foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                {
                    if (diagnostic.getDiagnosticID() == id)
                        return diagnostic;
                }
            }

            //Else : nothing found
            return null;
        }

        /* Get number of currently active diagnostics */
        public int GetActiveDiagnosticInfoCount(DiagnosticTestItem exclude = null)
        {
            /* Object shared with access from multiple threads */
            lock (DiagnosticTestItems)
            {
                // exclude is compared by reference.
                int activeDiagnosticCount = 0;

                foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                {
                    // Needs the list lock; Monitor is reentrant, so nested calls from locked
                    // methods work.
                    if (diagnostic != exclude)     // Where not excluded (equal address)
                        if (diagnostic.isDiagnosticActive())
                            activeDiagnosticCount++;
                }

                return activeDiagnosticCount;
            }
        }

        /* Get active diagnostics IDs */
        public int[] GetActiveDiagnosticsIDs()
        {
            /* Object shared with access from multiple threads */
            lock (DiagnosticTestItems)
            {
                // Sized under the same lock as the fill loop, so count and entries agree.
                int[] activeDiagnosticID = new int[GetActiveDiagnosticInfoCount()];   // Storing ID list

                int index = 0;
                foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                {
                    if (diagnostic.isDiagnosticActive())
                    {
                        activeDiagnosticID[index] = diagnostic.getDiagnosticID();
                        index++;
                    }
                }

                return activeDiagnosticID;
            }
        }

        /* Check whether the diagnostic with given ID is active */
        public bool IsDiagnosticActive(int diagnosticID)
        {
            /* Object shared with access from multiple threads */
            lock (DiagnosticTestItems)
            {
                // Reenters the same lock, which is allowed.
                DiagnosticTestItem diagnosticItem = GetDiagnosticTestItemByID(diagnosticID);

                if (diagnosticItem != null && diagnosticItem.isDiagnosticActive())
                    return true;
                return false;
            }
        }

        /* Get texts of all active diagnostics */
        public string[] GetActiveDiagnosticsTexts(bool includeDiagnosticID, int[] filterList = null, bool exclusivelyIncludeFilterList = false)
        {
            /* Dynamic array for return */
            string[] activeDiagnostics;
            // The array is sized under the same lock as the fill loop, so count and entries agree.
            // It is trimmed afterwards to the entries kept by the filter.
            int index = 0;

            /* Object shared with access from multiple threads */
            lock (DiagnosticTestItems)
            {
                activeDiagnostics = new string[GetActiveDiagnosticInfoCount()];
                foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                {
                    if (diagnostic.isDiagnosticActive())
                    {
                        // Need to filter out the diagnostic?
                        if (filterList != null)
                        {
                            // With a filter, true keeps only listed IDs and false drops them.
                            int diagnosticID = diagnostic.getDiagnosticID();
                            bool idFound = false;

                            /* Test inf ID in filter list */
                            foreach (int filterID in filterList)
                                if (diagnosticID == filterID)
                                    idFound = true;

                            /* Filter out */
                            if ((idFound && !exclusivelyIncludeFilterList) || (!idFound && (exclusivelyIncludeFilterList != false)))
                                continue;

                        }

                        /* Format return string */
                        string returnString = (includeDiagnosticID ? "[" + diagnostic.getDiagnosticID() + "] " : "");
                        // Throws if the description is null.
                        returnString += diagnostic.getDiagnosticDescription().DiagnosticText;

                        /* Store in dynamic array */
                        activeDiagnostics[index] = returnString;
                        index++;
                    }
                }
            }

            // Trim to the entries actually stored, so filtered-out items leave no null slots.
            Array.Resize(ref activeDiagnostics, index);
            return activeDiagnostics;
        }

        public void ImportDiagnosticDescriptionsXML(string xmlFile)
        {
            // Opened before the try; a missing file throws before any change.
            StreamReader sr = new StreamReader(xmlFile);

            try
            {
                /* Create list from XML file */
                System.Xml.Serialization.XmlSerializer deserializer = new System.Xml.Serialization.XmlSerializer(typeof(List<ConfigurableUserDescription>));
                // A malformed file throws here and no description is changed.
                List<ConfigurableUserDescription> customDiagnosticDescriptions = (List<ConfigurableUserDescription>)deserializer.Deserialize(sr);

                foreach (ConfigurableUserDescription description in customDiagnosticDescriptions)
                {
                    try
                    {
                        // Each entry is looked up by ID; unknown IDs are skipped.
                        DiagnosticTestItem existingDiagnostic = GetDiagnosticTestItemByID(description.DiagnosticID);

                        // Only existing diagnostics are updated; nothing new is created from the
                        // file, and an entry without a description keeps the diagnostic's text.
                        if (existingDiagnostic != null && description.Description != null)
                            existingDiagnostic.setDescription(description.Description);
                    }
                    catch
                    {
                        // Ignore failure - No diagnostic matches ID -  no file configured
                        //   Failed to store customized description (Message: Cast null pointer) - ignore
                    }
                }
            }
            finally
            {
                // Closes the reader even when deserializing fails.
                sr.Close();
            }
        }


        /// <summary>
        /// Writes every registered diagnostic's ID and description, active or not.
        /// </summary>
        public void ExportDiagnosticDescriptionsXML(string xmlFile)
        {
            List<ConfigurableUserDescription> customDiagnosticDescription = new List<ConfigurableUserDescription>();

            /* Create user-interface sorted list */
            lock (DiagnosticTestItems)
            {
                /* Create structured list of diagnostics with id/description */
                foreach (DiagnosticTestItem diagnostic in DiagnosticTestItems)
                {
                    try
                    {
                        // Entries whose description is null are still added.
                        customDiagnosticDescription.Add(new ConfigurableUserDescription(diagnostic.getDiagnosticID(), diagnostic.getDiagnosticDescription()));
                    }
                    catch
                    {
                        //   Failed to store customized description (Message: Cast null pointer) - ignore
                    }
                }
            }

            /* Serialize descriptions to XML file */
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(customDiagnosticDescription.GetType());
            // File.Create overwrites an existing file.
            FileStream writer = File.Create(xmlFile);
            // If Serialize throws, the writer is not closed and the file stays locked until
            // collected.
            serializer.Serialize(writer, customDiagnosticDescription);

            /* Done sucessfully */
            writer.Close();
        }
    }
}
