using RalvoLix.Helper;
using System;
using System.Windows.Forms;

namespace RalvoLix.Controls
{
    /// <summary>
    /// Custom TabControl that is easy to use for wizard use.
    /// Work with custom function and is easy to modify to your current needs
    /// Filter out the user input on the tab buttons within this control
    /// </summary>
    public class WizardPages : TabControl
    {
        public delegate bool PageChange(object sender, WizardPages.WizardPagesEventArgs e);
        public PageChange PrePageChangeCall;

        public event PageChange PageChanged;

        /// <summary>
        /// Create this tab control
        /// </summary>
        public WizardPages() : base() { }

        /// <summary>
        /// Go to new page
        /// </summary>
        /// <param name="page"></param>
        public void WizardPageSelect(TabPage page, bool forceChangeEvent = false)
        {
            lock (TabPages)
            {
                int nextInd = TabPages.IndexOf(page);
                // With forceChangeEvent the current index is passed as -1, so the handler sees a
                // page change even when the target is the page already selected.
                if (!OnPrePageChange(forceChangeEvent ? -1 : SelectedIndex, nextInd))
                    return;

                // Only runs after the pre-change callback allowed it; a false return leaves the
                // selection and the PageChanged event untouched.
                SelectTab(nextInd);
                OnPageChanged();
            }
        }

        /// <summary>
        /// Start the wizard on a custom start page
        /// </summary>
        /// <param name="startpage"></param>
        public void StartWizard(int startpage)
        {
            // The lock is re-entrant on the same thread, so the nested lock in WizardPageSelect
            // does not block.
            lock (TabPages)
                WizardPageSelect(TabPages[startpage], true);
        }
        /// <summary>
        /// Go to the next page if possible
        /// </summary>
        public void GoToNextPage(int skipCount = 1)
        {
            lock (TabPages)
            {
                //We can go to the last page + 1, because this is the wizard completed page which doesn't exist as tab page within the tabpages list
                if (SelectedIndex + skipCount <= (TabPages.Count - 1))
                {
                    // Example: on index 1 of 4 pages with skipCount 2, this selects index 3, the
                    // last real page.
                    WizardPageSelect(TabPages[SelectedIndex + skipCount]);
                }
                else
                {
                    // Past the last page no tab is selected; the callback gets nextStepIndex equal
                    // to TabPages.Count, which WizardPagesEventArgs reports as isWizardFinished.
                    OnPrePageChange(SelectedIndex, TabPages.Count);
                    OnPageChanged();
                }
            }
        }

        /// <summary>
        /// Go to the previous page if we are not on the first page
        /// </summary>
        public void GoToPreviousPage(int skipCount = 1)
        {
            lock (TabPages)
            {
                // Stepping back further than the first page clamps to page 0 instead of throwing.
                if (SelectedIndex - skipCount >= 0)
                    WizardPageSelect(TabPages[SelectedIndex - skipCount]);
                else
                    WizardPageSelect(TabPages[0]);
            }
        }

        /// <summary>
        /// The page Tag holds the completion flag; a null or false Tag counts as not completed.
        /// </summary>
        public void SetCurrentPageCompletedState(bool newCompletionState)
        {
            // Marshals to the UI thread so callers on worker threads can mark pages completed.
            GUIHelper.InvokeIfRequired(this, (MethodInvoker)delegate
            {
                bool active = false;
                if (TabPages[SelectedIndex].Tag != null && (bool)TabPages[SelectedIndex].Tag)
                    active = true;

                // PageChanged is raised only when the flag actually flips, so repeated calls with
                // the same state stay silent.
                if (active != newCompletionState)
                {
                    TabPages[SelectedIndex].Tag = newCompletionState;

                    OnPageChanged();
                }
            });
        }
        #region Events and CallBacks
        internal bool OnPrePageChange(int currentStepIndex, int nextStepIndex)
        {
            if (PrePageChangeCall != null)
            {
                bool curPageActive = false;
                if (TabPages[SelectedIndex].Tag != null && (bool)TabPages[SelectedIndex].Tag)
                    curPageActive = true;

                // The completed flag always describes the currently selected page, not the target
                // page.
                return PrePageChangeCall.Invoke(this, new WizardPagesEventArgs(currentStepIndex, nextStepIndex, TabPages.Count, curPageActive));
            }

            return true;
        }

        internal void OnPageChanged()
        {
            if (PageChanged != null)
            {
                bool curPageActive = false;
                if (TabPages[SelectedIndex].Tag != null && (bool)TabPages[SelectedIndex].Tag)
                    curPageActive = true;

                // Current and next index are equal here, so isPageChange is false for this
                // notification.
                PageChanged.Invoke(this, new WizardPagesEventArgs(SelectedIndex, SelectedIndex, TabPages.Count, curPageActive));
            }
        }

        /// <summary>
        /// Filter out some messages that we don't want
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                //Surpress the tab selection event from outside this
                if (m.Msg == 4904 && !DesignMode)
                {
                    m.Result = (IntPtr)1;
                    return;
                }

                base.WndProc(ref m);
            }
            catch { }

        }

        /// <summary>
        /// Filter out Ctry - Tab events a user can use to change pages
        /// </summary>
        /// <param name="ke"></param>
        protected override void OnKeyDown(KeyEventArgs ke)
        {
            try
            {
                //Filter out some messages that we don't want
                if (ke.Control && ke.KeyCode == Keys.Tab)
                    return;

                base.OnKeyDown(ke);
            }
            catch { }
        }
        #endregion 

        /// <summary>
        /// Helper classes for wizard usage
        /// Holds some important information about the current pages count and which was the current, next step
        /// </summary>
        public class WizardPagesEventArgs
        {
            public int currentStepIndex { get; private set; }
            public int nextStepIndex { get; private set; }
            public int totalSteps { get; private set; }
            public bool isCurrentPageCompleted { get; private set; }
            public bool isWizardFinished { get; private set; }

            /// <summary>
            /// True on the last real page and beyond, since the index is compared with totalSteps -
            /// 1.
            /// </summary>
            public bool isCurrentPageLastPage { get { return (currentStepIndex >= (totalSteps - 1)); } }

            public bool isPageChange { get { return (currentStepIndex != nextStepIndex); } }

            public WizardPagesEventArgs(int currentStepIndex, int nextStepIndex, int totalSteps, bool isCurrentPageCompleted)
            {
                this.currentStepIndex = currentStepIndex;
                this.nextStepIndex = nextStepIndex;
                this.totalSteps = totalSteps;

                this.isCurrentPageCompleted = isCurrentPageCompleted;

                // A next index beyond the last page marks the wizard as finished.
                if (nextStepIndex > totalSteps - 1)
                {
                    nextStepIndex = -1;
                    isWizardFinished = true;
                }
            }
        }
    }
}
