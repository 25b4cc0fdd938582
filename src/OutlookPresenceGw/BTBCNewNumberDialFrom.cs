/*
 * Borderless, topmost dialog for dialing a typed phone number. The constructor sets the thread
 * culture from Outlook's last UI language, builds the controls, then gives each button a tooltip
 * holding its full text and shortens long button texts. Each of the three buttons passes a
 * non-blank number to the matching BTBCIMClient API call (VoIP, XSI or video) and then hides the
 * form. The form closes whenever it is deactivated, and key presses in the number box are filtered
 * to digits and a few punctuation characters.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Globalization;
using System.Threading;
using BTBCAddIn;

namespace OutlookPresenceGw
{
    public partial class BTBCNewNumberDialFrom : Form
    {
        /// <summary>
        /// Texts of this length or longer are cut by makeShortIFRequired; the suffix counts toward
        /// the limit.
        /// </summary>
        public const int maxTextCharLimit = 22;
        public const string suffixStr = "...";

        public BTBCNewNumberDialFrom()
        {
            setCurrentCultureInfo();

            InitializeComponent();
            
            // Runs after InitializeComponent because it needs the buttons to exist and to already
            // hold their resource texts.
            updateResource(); 
        }

        /// <summary>
        /// Must run before InitializeComponent so button texts from the resources load in Outlook's
        /// UI language. LastUILanguage holds a culture identifier, and 1033 is used when the value
        /// or the key is missing.
        /// </summary>
        public void setCurrentCultureInfo()
        {
            int cultureCode = 1033;
            // Registry.GetValue returns null when the key is missing and the supplied default
            // (1033) when only the value is missing; the ?? covers the first case.
            cultureCode = (int)(Microsoft.Win32.Registry.GetValue("HKEY_CURRENT_USER\\Software\\Microsoft\\Office\\16.0\\Outlook", "LastUILanguage", cultureCode) ?? cultureCode);

            CultureInfo culture = new CultureInfo(cultureCode);
            Thread.CurrentThread.CurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;

            LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name
                + ": CultureInfo language : " + cultureCode
                , LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name
                + ": Video Text : " + BTBCAddIn.Properties.Resources.videoCallCMItem
                , LOG.BTBCOLLogLevel.BTBCOL_DEBUG);

            
            LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name
                 + ": CallFromPhone text : " + BTBCAddIn.Properties.Resources.callPhoneCMItem
                , LOG.BTBCOLLogLevel.BTBCOL_DEBUG);


            LOG.LogMsg(this.GetType().Name + "::" + MethodBase.GetCurrentMethod().Name
                  + ": Call text : " + BTBCAddIn.Properties.Resources.callCMItem
                , LOG.BTBCOLLogLevel.BTBCOL_DEBUG);
        }
        
        public void updateResource()
        {
            // Create ToolTips for controls
            System.Windows.Forms.ToolTip videoToolTip = new System.Windows.Forms.ToolTip();
            // The tooltips take the full text before the shortening below, so hovering shows the
            // untruncated label.
            videoToolTip.SetToolTip(this.btnVideo, btnVideo.Text);

            System.Windows.Forms.ToolTip callToolTip = new System.Windows.Forms.ToolTip();
            callToolTip.SetToolTip(this.btnCall, btnCall.Text);

            System.Windows.Forms.ToolTip callFromPhoneToolTip = new System.Windows.Forms.ToolTip();
            callFromPhoneToolTip.SetToolTip(this.btnCallFromPhone, btnCallFromPhone.Text);


            btnCall.Text = makeShortIFRequired(btnCall.Text);
            btnCallFromPhone.Text = makeShortIFRequired(btnCallFromPhone.Text);
            btnVideo.Text = makeShortIFRequired(btnVideo.Text);
        }

        public string makeShortIFRequired(string fullString)
        {
            // Example: a 21-character text is returned as is; a 25-character text becomes its
            // first 19 characters plus "...", 22 characters in all. Results are never longer than
            // 22.
            if(fullString.Length < maxTextCharLimit)
            {
                return fullString;
            }
            else
            {
                return fullString.Substring(0, (maxTextCharLimit - suffixStr.Length)) + suffixStr;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // Set the post to the mouse click position
            this.Left = System.Windows.Forms.Cursor.Position.X - 50;
            // Offsets are taken from the cursor position at load time: the form's top-left corner
            // goes 50 px left of and 125 px above it.
            this.Top = System.Windows.Forms.Cursor.Position.Y - 125;
        }

        #region Controls

        #region Audio button 

        private void btnCall_Click(object sender, EventArgs e)
        {
            // A blank or whitespace-only number places no call, but the dialog is still hidden.
            // The untrimmed text is what gets passed on.
            if (txtPhoneNum.Text.Trim().Length > 0)
            {
                BTBCIMClient.getBTBCApi().CommVoIPCall(txtPhoneNum.Text);
            }

            this.Hide();
            this.Invalidate();
        }
        #endregion Audio button 

        #region XSI Audio button 
        private void btnCallFromPhone_Click(object sender, EventArgs e)
        {
            if (txtPhoneNum.Text.Trim().Length > 0)
            {
                // Same pattern as btnCall_Click, using the XSI call instead of VoIP.
                BTBCIMClient.getBTBCApi().CommXsiCall(txtPhoneNum.Text);
            }

            this.Hide();
            this.Invalidate();
        }
        #endregion XSI Audio button 

        #region Video button
        private void btnVideo_Click(object sender, EventArgs e)
        {
            if (txtPhoneNum.Text.Trim().Length > 0)
            {
                // Same pattern again, using a video call.
                BTBCIMClient.getBTBCApi().CommVideoCall(txtPhoneNum.Text);
            }

            this.Hide();
            this.Invalidate();
        }
        #endregion Video button

        #region Number textbox
        private void txtPhoneNum_KeyPress(object sender, KeyPressEventArgs e)
        {
            // int.TryParse on a single character succeeds only for a digit. Setting Handled drops
            // any other character not in the allowed list, so it never reaches the box.
            int val = 0;
            // Accept numbers, '+', '-', ' ', '(' and ')' and '.' and '/', and Backspace
            if ((!int.TryParse(e.KeyChar.ToString(), out val))
                && (e.KeyChar != '\b')
                && (e.KeyChar != '+')
                && (e.KeyChar != '-')
                && (e.KeyChar != ' ')
                && (e.KeyChar != '(')
                && (e.KeyChar != ')')
                && (e.KeyChar != '.')
                && (e.KeyChar != '/'))
            {
                e.Handled = true;
            }
        }
        #endregion Number textbox

        #endregion Controls
        #region Cleanup

        private void Form1_Deactivate(object sender, System.EventArgs e)
        {
            // Losing focus, for example by clicking elsewhere, closes the dialog rather than
            // leaving it open.
            this.Close();
        }

        #endregion Cleanup

        

    }
}
