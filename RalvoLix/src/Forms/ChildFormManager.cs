using RalvoLix.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    /// <summary>
    /// Tracks every child form opened through this manager so it can be found by identifier or
    /// opener and closed in bulk; the list doubles as the lock object for all access.
    /// </summary>
    public class ChildFormManager
    {
        //List of all child Forms
        private List<ChildFormContext> _openChildForms;

        //Parent Form
        private Form _parentForm;

        public ChildFormManager(Form parentForm)
        {
            this._parentForm = parentForm;
            this._openChildForms = new List<ChildFormContext>();
        }

        #region Open Child Forms
        /// <summary>
        /// Wrapper to readily open a child form 
        /// </summary>
        /// <param name="form">Form to open</param>
        /// <param name="openerForm">Form which opens the child form</param>
        /// <param name="identifier">String to identify the form</param>
        /// <param name="fullScreen">Should the form be open in fullscreen</param>
        /// <param name="maximized">Should the form be open maximized</param>
        public void OpenChildForm(Form form, Form openerForm = null, string identifier = null, bool fullScreen = false, bool maximized = false)
        {
            this.OpenForm(form, openerForm, identifier, fullScreen, maximized, false);
        }

        /// <summary>
        /// Wrapper to readily open a child modal window and also generate all events to realize a closed/opened state on base form
        /// </summary>
        /// <param name="creationFunction">Function to call when form thread is started. This function has to return the modal window/form.</param>
        /// <param name="openerForm">Form which opens the child form</param>
        /// <param name="identifier">String to identify the form</param>
        /// <param name="fullScreen">Should the form be open in fullscreen</param>
        /// <param name="maximized">Should the form be open maximized</param>
        public void OpenChildFormOnNewThread(Func<Form> creationFunction, Form openerForm = null, string identifier = null, bool fullScreen = false, bool maximized = false)
        {
            this.OpenForm(null, openerForm, identifier, fullScreen, maximized, false,  creationFunction);
        }

        /// <summary>
        /// Wrapper to readily open a child modal window and also generate all events to realize a closed/opened state on base form
        /// </summary>
        /// <param name="dialog">Dialog reference</param>
        /// <param name="openerForm">Form which opens the child form</param>
        /// <param name="identifier">String to identify the form</param>
        /// <param name="fullScreen">Should the form be open in fullscreen</param>
        /// <param name="maximized">Should the form be open maximized</param>
        /// <returns>DialogResult of the opened form</returns>
        public DialogResult OpenBlockingOverlayDialog(Form dialog, Form openerForm = null, string identifier = null, bool fullScreen = false, bool maximized = false)
        {
            DialogResult result = DialogResult.None;
            // The parent is disabled rather than relying on ShowDialog alone, so it stays inert
            // for the whole call even when the dialog is refused because its identifier is already
            // open.
            GUIHelper.InvokeIfRequired(this._parentForm, (MethodInvoker)delegate
           {
               this._parentForm.Enabled = false;
           });

            // The exception is held and rethrown only after the parent is re-enabled, so a failing
            // dialog never leaves the parent form disabled.
            Exception occuredException = null;
            try
            {
                result = this.OpenForm(dialog, openerForm, identifier, fullScreen, maximized, true);
            }
            catch(Exception ex)
            {
                occuredException = ex;
            }
            
            GUIHelper.InvokeIfRequired(this._parentForm, (MethodInvoker)delegate
            {
                this._parentForm.Enabled = true;
            });

            if(occuredException != null)
            {
                // Rethrowing the stored exception this way resets its stack trace to this line.
                throw occuredException;
            }

            return result;
        }
        #endregion Open Child Forms

        #region Close Child Forms
        /// <summary>
        /// Closes all child forms except the specified exception
        /// </summary>
        /// <param name="exceptDialog">Form reference that will stay open</param>
        public void CloseAllChildForms(Form exceptDialog = null)
        {
            // Matches are copied out under the lock first, because closing a form raises
            // FormClosed, whose handler removes entries from the list and would break an
            // enumeration still running.
            List<ChildFormContext> contextsToClose = new List<ChildFormContext>();
            lock (_openChildForms)
            {
                foreach(ChildFormContext _context in this._openChildForms)
                {
                    if(_context.childForm != exceptDialog) 
                    {
                        contextsToClose.Add(_context);
                    }
                }
            }

            // The copy is local to this call, so no other thread can reach this lock.
            lock(contextsToClose)
            {
                foreach (ChildFormContext _context in contextsToClose)
                {
                    // A null exceptDialog matches no tracked form, so every child form is closed.
                    this.CloseChildFormByContext(_context);
                }
            }
        }

        /// <summary>
        /// Closes all child windows that are related to a opener
        /// </summary>
        /// <param name="openerForm">Form reference of which child forms should be closed</param>
        public void CloseChildForms(Form openerForm)
        {
            List<ChildFormContext> contextsToClose = new List<ChildFormContext>();
            lock (_openChildForms)
            {
                foreach (ChildFormContext _context in this._openChildForms)
                {
                    // Matching is by the opener's window handle, not by the form reference.
                    if (_context.IsOpenedBy(openerForm))
                    {
                        contextsToClose.Add(_context);
                    }
                }
            }

            lock (contextsToClose)
            {
                foreach (ChildFormContext _context in contextsToClose)
                {
                    this.CloseChildFormByContext(_context);
                }
            }
        }

        /// <summary>
        /// Checks if a specific child form is open (or an thread is running that is linked with this identifier)
        /// </summary>
        /// <param name="identifier">Identifier string related to child form</param>
        /// <param name="focusIfExisting">Should the child form be in Focus if it already exists?</param>
        /// <returns>Child form is currently open</returns>
        public bool CheckIfOpenChildForm(string identifier, bool focusIfExisting)
        {
            ChildFormContext context = this.FindChildFormContextByIdentifier(identifier);
            if (context != null)
            {
                if (focusIfExisting)
                {
                    // Runs on the child form's own thread, which may differ from the caller's when
                    // the form was opened on a new thread.
                    GUIHelper.InvokeIfRequired(context.childForm, (MethodInvoker)delegate
                    {
                        if (context.childForm.WindowState == FormWindowState.Minimized)
                        {
                            context.childForm.WindowState = FormWindowState.Normal;
                        }

                        context.childForm.BringToFront();
                        context.childForm.Activate();
                        context.childForm.Focus();
                    });
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks if a specific form has still child forms that belong to it 
        /// </summary>
        /// <param name="openerForm">Openerform reference to check if childs are still existing</param>
        /// <returns>Returns an integer of the child forms found</returns>
        public int HasChildForms(Form openerForm)
        {
            int childFormCount = 0;
            lock(_openChildForms)
            {
                foreach (ChildFormContext _context in this._openChildForms)
                {
                    if (_context.IsOpenedBy(openerForm))
                    {
                        childFormCount++;
                    }
                }
            }
            return childFormCount;
        }

        /// <summary>
        /// Checks if the parent form has any open child forms
        /// </summary>
        /// <returns>True if at least one child form is open</returns>
        public bool HasChildForms()
        {
            // Reads the count without taking the list lock.
            if(this._openChildForms.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion Close Child Forms

        #region Private Methods
        /// <summary>
        /// Opens a form in a controlled way by the manager. Events are created to track if window is closed again.
        /// </summary>
        /// <param name="form">Form to open</param>
        /// <param name="openerForm">Form reference that executed the open child form event</param>
        /// <param name="uniqueIdentifier">This identifies an specific child window by a string. This should be unique as a check is done if this specific child window is already be open</param>
        /// <param name="fullScreen">Should the window be opened full screen</param>
        /// <param name="maximized">Should the window be opened maximized</param>
        /// <param name="showDialog">Should the Form be opened with the Form.ShowDialog command. Only used if no creation function is given</param>
        /// <param name="creationFunction">Function that creates the form on a new thread</param>
        private DialogResult OpenForm(Form form, Form openerForm, string uniqueIdentifier, bool fullScreen, bool maximized, bool showDialog, Func<Form> creationFunction = null)
        {
            Form newChildForm = form;

            //Check if child window is already open. If so, the form will be focused/brought to front
            if (!String.IsNullOrWhiteSpace(uniqueIdentifier) && this.CheckIfOpenChildForm(uniqueIdentifier, true))
            {
                // Cancel tells OpenBlockingOverlayDialog callers that no new dialog was shown; the
                // existing window was focused instead.
                return DialogResult.Cancel;
            }

            //Check if we have a control function if not newChildForm has to be set
            if(newChildForm == null && creationFunction == null)
            {
                throw new Exception("No form reference or creation function");
            }

            //Check if we have a creation function. If so the thread will be started and into new Apartment the window will be opened
            if (creationFunction != null)
            {
                // A form created here lives on its own STA thread with its own message loop, so it
                // keeps responding while the parent's thread is busy.
                Thread formThread = new Thread(() =>
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    // The form and its context are built outside the lock, because building the
                    // context may wait on the opener's thread; only registration takes the lock.
                    newChildForm = creationFunction();
                    ChildFormContext newContext = newChildForm != null ? new ChildFormContext(newChildForm, openerForm, uniqueIdentifier, Thread.CurrentThread) : null;
                    lock (this._openChildForms)
                    {
                        // A creation function may return null; nothing is registered and the
                        // thread ends without running a message loop.
                        if(newContext != null)
                        {
                            this._openChildForms.Add(newContext);
                        }
                    }
                    if (newChildForm != null)
                    {
                        newChildForm.FormClosed += ChildFormManager_FormClosedEventHandler;

                        // Fullscreen and maximized are applied only to resizable border styles;
                        // fixed-border forms keep their size.
                        if (newChildForm.FormBorderStyle != FormBorderStyle.Fixed3D &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedDialog &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedSingle &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedToolWindow)
                        {
                            if (fullScreen)
                            {
                                //Child window is opened in fullscreen
                                newChildForm.FormBorderStyle = FormBorderStyle.None;
                                newChildForm.WindowState = FormWindowState.Maximized;
                            }
                            else if (maximized)
                            {
                                //Child window is opened maximized
                                newChildForm.WindowState = FormWindowState.Maximized;
                            }
                        }
                        // Blocks this thread until the form closes; the FormClosed handler then
                        // removes its context.
                        Application.Run(newChildForm);
                    }
                });
                // Must be set before Start; Windows Forms needs a single-threaded apartment for
                // its controls and dialogs.
                formThread.SetApartmentState(ApartmentState.STA);
                formThread.Name = "ChildFormThread - " + uniqueIdentifier;
                // Returns at once without waiting for the form to exist, so an identifier check
                // right after this call may not yet find it.
                formThread.Start();
            }
            else
            {
                // Registered before Show so the FormClosed handler and identifier checks already
                // find it.
                lock (this._openChildForms)
                {
                    this._openChildForms.Add(new ChildFormContext(newChildForm, openerForm, uniqueIdentifier, null));
                }
                newChildForm.FormClosed += ChildFormManager_FormClosedEventHandler;

                if (newChildForm.FormBorderStyle != FormBorderStyle.Fixed3D &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedDialog &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedSingle &&
                            newChildForm.FormBorderStyle != FormBorderStyle.FixedToolWindow)
                {
                    if (fullScreen)
                    {
                        //Child window is opened in fullscreen
                        newChildForm.FormBorderStyle = FormBorderStyle.None;
                        newChildForm.WindowState = FormWindowState.Maximized;
                    }
                    else if (maximized)
                    {
                        //Child window is opened maximized
                        newChildForm.WindowState = FormWindowState.Maximized;
                    }
                }

                // Only this path can return a real dialog result; the other paths return None, and
                // a new-thread form never reports its result.
                if (showDialog)
                {
                    return newChildForm.ShowDialog();
                }
                else
                {
                    newChildForm.Show();
                }
            }

            return DialogResult.None;
        }

        private void ChildFormManager_FormClosedEventHandler(object sender, FormClosedEventArgs e)
        {
            try
            {
                // Both removal paths take this lock, so FormClosed and CloseChildFormByContext may
                // both remove the same context; the second Remove just finds nothing.
                lock (_openChildForms)
                {
                    RemoveChildContext(FindChildFormContextByForm((Form)sender));
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Close the specific child window
        /// </summary>
        /// <param name="contextToClose">Child window context to close</param>
        private void CloseChildFormByContext(ChildFormContext contextToClose)
        {
            try
            {
                GUIHelper.InvokeIfRequired(contextToClose.childForm, (MethodInvoker)delegate
                {
                    // Abort is set before Close so a form shown with ShowDialog returns Abort to
                    // its caller.
                    contextToClose.childForm.DialogResult = DialogResult.Abort;
                    contextToClose.childForm.Close();
                });
            }
            catch { }
            // A second Close is attempted on its own, so it still runs when the first block threw.
            try
            {
                GUIHelper.InvokeIfRequired(contextToClose.childForm, (MethodInvoker)delegate
                {
                    contextToClose.childForm.Close();
                });
            }
            catch { }
            // Runs outside any lock on the list, unlike the FormClosed handler.
            this.RemoveChildContext(contextToClose);
        }

        /// <summary>
        /// Removes a child form context from the list of open child form contexts
        /// </summary>
        /// <param name="contextToRemove">Child form context to remove</param>
        private void RemoveChildContext(ChildFormContext contextToRemove)
        {
            this._openChildForms.Remove(contextToRemove);
        }

        /// <summary>
        /// Finds an child window context by form reference
        /// </summary>
        /// <param name="formToSearch">Form reference to search</param>
        /// <returns>Found context or null</returns>
        private ChildFormContext FindChildFormContextByForm(Form formToSearch)
        {
            lock (_openChildForms)
            {
                foreach (ChildFormContext _context in this._openChildForms)
                {
                    if (_context.childForm == formToSearch)
                    {
                        return _context;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds an child window context by a identifier string
        /// </summary>
        /// <param name="identifier">Identifier string to search for</param>
        /// <returns>Child window context or null</returns>
        private ChildFormContext FindChildFormContextByIdentifier(string identifier)
        {
            lock (_openChildForms)
            {
                foreach (ChildFormContext _context in this._openChildForms)
                {
                    // Returns the first match only; if two forms share an identifier, the later
                    // one is not found here.
                    if (_context.childStringIdentifier == identifier)
                    {
                        return _context;
                    }
                }
            }
            return null;
        }
        #endregion Private Methods

        /// <summary>
        /// Class to hold child window properties required to track fully opened/closed state
        /// </summary>
        internal class ChildFormContext
        {
            //Child window reference
            internal Form childForm;
            //Thread reference for child window
            internal Thread formThread;
            //Identification of the child window
            internal string childStringIdentifier;

            //Called by
            private IntPtr openerHandle;

            internal ChildFormContext(Form childForm, Form openerForm, string stringIdentifier = null, Thread formThread = null)
            {
                this.childForm = childForm;
                this.childStringIdentifier = stringIdentifier;
                this.formThread = formThread;

                // The opener's handle is read on its own thread; the child's thread may differ
                // from the opener's.
                if (openerForm != null)
                {
                    GUIHelper.InvokeIfRequired(openerForm, (MethodInvoker)delegate
                    {
                        this.openerHandle = openerForm.Handle;
                    });
                }
            }

            internal bool IsOpenedBy(Form form)
            {
                // Reading form.Handle creates the handle if none exists yet, and the caller's
                // thread may not be the one that owns the form.
                if(this.openerHandle == form.Handle)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
