/*
 * Hosts one property page control per tab, sizes the tab control to the largest page, and opens on
 * a requested or remembered tab. Each page's ModifiedChanged leads to UpdateControlStates, which
 * enables Apply while any page reports Modified. OK and Apply call OnApply on every remaining tab
 * in order. Every tab left in the tab control must hold an IPropertyPage as its first control. The
 * wait cursor is switched on in the constructor and off in Load.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Zalroto.Common.Config;
using Zalroto.Common.Interop;

#endregion

namespace Zalroto.Agent.Forms.Options
{
    public partial class OptionsForm : Form
    {
        #region Constructor

        /// <summary>
        /// Values match tab positions only when all seven tabs are present. Default is not a tab;
        /// it tells the constructor to use the saved page instead.
        /// </summary>
        public enum PageIndex
        {
            Default = -1, // SPECIAL
            General = 0,
            Connection = 1,
            Audio = 2,
            Notifications = 3,
            Quality = 4,
            Encoding = 5,
            Diagnostics = 6
        }

        public OptionsForm(Form owner, PageIndex initialPage = PageIndex.Default)
        {
            Owner = owner ?? throw new ArgumentNullException(nameof(owner));

            // Only a saved value that names a PageIndex member is taken. For example, 9 is ignored
            // and the page stays Default, which the range check below then skips.
            if (initialPage == PageIndex.Default)
            {
                int savedPage = Program.Config.OptionsInitialPage;
                if (Enum.IsDefined(typeof(PageIndex), savedPage))
                {
                    initialPage = (PageIndex)savedPage;
                }
            }

            ShowWaitCursor(true);
            InitializeComponent();

            Ppg1General tab1General = new Ppg1General
            {
                Dock = DockStyle.Fill
            };
            tab1General.ModifiedChanged += AnyTab_ModifiedChanged;
            // Sizes are read before the page is docked into its tab, so they are the page's own
            // designed sizes. The largest width and the largest height across all pages become the
            // tab control's client size.
            int maxWidth = tab1General.ClientSize.Width;
            int maxHeight = tab1General.ClientSize.Height;
            _tabPage1General.Controls.Add(tab1General);

            Ppg2Connection tab2Connection = new Ppg2Connection
            {
                Dock = DockStyle.Fill
            };
            tab2Connection.ModifiedChanged += AnyTab_ModifiedChanged;
            maxWidth = Math.Max(maxWidth, tab2Connection.ClientSize.Width);
            maxHeight = Math.Max(maxHeight, tab2Connection.ClientSize.Height);
            _tabPage2Connection.Controls.Add(tab2Connection);

            Ppg3Audio tab3Audio = new Ppg3Audio
            {
                Dock = DockStyle.Fill
            };
            tab3Audio.ModifiedChanged += AnyTab_ModifiedChanged;
            maxWidth = Math.Max(maxWidth, tab3Audio.ClientSize.Width);
            maxHeight = Math.Max(maxHeight, tab3Audio.ClientSize.Height);
            _tabPage3Audio.Controls.Add(tab3Audio);

            Ppg4Notifications tab4Notifications = new Ppg4Notifications
            {
                Dock = DockStyle.Fill
            };
            tab4Notifications.ModifiedChanged += AnyTab_ModifiedChanged;
            maxWidth = Math.Max(maxWidth, tab4Notifications.ClientSize.Width);
            maxHeight = Math.Max(maxHeight, tab4Notifications.ClientSize.Height);
            _tabPage4Notifications.Controls.Add(tab4Notifications);

            // Without diagnostic mode these three pages are never created. Their empty tab pages
            // must be removed, because ApplyAllPages and UpdateControlStates cast each tab's first
            // control to IPropertyPage.
            if (ZalrotoAgentApi.IsEnabledDiagnosticMode())
            {
                Ppg5Quality tab5Quality = new Ppg5Quality
                {
                    Dock = DockStyle.Fill
                };
                tab5Quality.ModifiedChanged += AnyTab_ModifiedChanged;
                maxWidth = Math.Max(maxWidth, tab5Quality.ClientSize.Width);
                maxHeight = Math.Max(maxHeight, tab5Quality.ClientSize.Height);
                _tabPage5Quality.Controls.Add(tab5Quality);

                Ppg6Encoding tab6Encoding = new Ppg6Encoding
                {
                    Dock = DockStyle.Fill
                };
                tab6Encoding.ModifiedChanged += AnyTab_ModifiedChanged;
                maxWidth = Math.Max(maxWidth, tab6Encoding.ClientSize.Width);
                maxHeight = Math.Max(maxHeight, tab6Encoding.ClientSize.Height);
                _tabPage6Encoding.Controls.Add(tab6Encoding);

                Ppg7Diagnostics tab7Diagnostics = new Ppg7Diagnostics
                {
                    Dock = DockStyle.Fill
                };
                tab7Diagnostics.ModifiedChanged += AnyTab_ModifiedChanged;
                maxWidth = Math.Max(maxWidth, tab7Diagnostics.ClientSize.Width);
                maxHeight = Math.Max(maxHeight, tab7Diagnostics.ClientSize.Height);
                _tabPage7Diagnostics.Controls.Add(tab7Diagnostics);
            }
            else
            {
                // Remove tabs that are not supposed to be visible
                _tabControl.TabPages.Remove(_tabPage5Quality);
                _tabControl.TabPages.Remove(_tabPage6Encoding);
                _tabControl.TabPages.Remove(_tabPage7Diagnostics);
            }

            // Size TabControl to fit contents of tabs
            _tabControl.ClientSize = new Size(maxWidth, maxHeight);

            // Adjust initial page
            if ((0 <= (int)initialPage) && ((int)initialPage < _tabControl.TabCount))
            {
                // Indices refer to visible tabs. A saved Encoding (5) with diagnostic mode off
                // fails the check against TabCount 4, and the designer's first tab stays selected.
                _tabControl.SelectedIndex = (int)initialPage;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Runs on every close, including Cancel, so the next OptionsForm opens on the last viewed
        /// tab even when nothing was applied.
        /// </summary>
        private void OptionsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save current tab selection for next time
            Program.Config.OptionsInitialPage = _tabControl.SelectedIndex;

            // Save current form size for next time
            Program.Config.OptionsFormSize = Size;
        }

        private void OptionsForm_Load(object sender, EventArgs e)
        {
            RestoreSavedFormSize();
            UpdateControlStates();

            // Ends the wait cursor begun in the constructor, after the size and Apply state are
            // set.
            ShowWaitCursor(false);
        }

        private void AnyTab_ModifiedChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        /// <summary>
        /// The OK button's DialogResult closes the form after this handler; resetting it to None
        /// keeps the dialog open when a page returns false from OnApply.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (!ApplyAllPages())
            {
                DialogResult = DialogResult.None;
            }

            UpdateControlStates();
        }

        private void ApplyButton_Click(object sender, EventArgs e)
        {
            ApplyAllPages();

            UpdateControlStates();
        }

        #endregion

        #region Private - Behavior

        /// <summary>
        /// Pages are applied in tab order, stopping at the first that returns false; earlier pages
        /// stay applied and later ones are untouched. The finally block clears the wait cursor on
        /// that early return and on exceptions.
        /// </summary>
        private bool ApplyAllPages()
        {
            try
            {
                ShowWaitCursor(true);

                foreach (TabPage tabPage in _tabControl.TabPages)
                {
                    IPropertyPage propertyPage = (IPropertyPage)tabPage.Controls[0];
                    bool applySuccess = propertyPage.OnApply();
                    if (!applySuccess)
                    {
                        return false;
                    }
                }

                return true;
            }
            finally
            {
                ShowWaitCursor(false);
            }
        }

        private void RestoreSavedFormSize()
        {
            Size savedFormSize = Program.Config.OptionsFormSize;
            // A saved size equal to the default counts as never saved, so the size from layout and
            // AutoSize is kept.
            if (savedFormSize != SchemaCurrent.General.Defaults.OPTIONS_FORM_SIZE)
            {
                Size = savedFormSize;
            }
        }

        private static void ShowWaitCursor(bool show)
        {
            // When the state already matches, nothing is sent, so repeated calls with the same
            // value have no effect.
            if (Application.UseWaitCursor == show)
            {
                return;
            }

            Application.UseWaitCursor = show;
            if (Form.ActiveForm != null)
            {
                // WM_SETCURSOR with HTCLIENT asks the active form to set its cursor again, so the
                // change shows without waiting for the mouse to move.
                User32Dll.SendMessage(Form.ActiveForm.Handle, User32Dll.WM_SETCURSOR, Form.ActiveForm.Handle, (IntPtr)User32Dll.HTCLIENT);
            }
        }

        private void UpdateControlStates()
        {
            bool valueChanged = false;

            foreach (TabPage tabPage in _tabControl.TabPages)
            {
                IPropertyPage propertyPage = (IPropertyPage)tabPage.Controls[0];
                // The OR short-circuits once one page is modified. Apply stays enabled while any
                // page has unapplied edits and is disabled once a full apply clears every flag.
                valueChanged = valueChanged || propertyPage.Modified;
            }

            _applyButton.Enabled = valueChanged;
        }

        #endregion
    }
}
