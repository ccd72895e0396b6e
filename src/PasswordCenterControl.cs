/*
 * A WinForms user control that lets the user create, change or remove a password through
 * PasswordManager. A first page shows the protection status and buttons, and a form page shows up
 * to four text boxes. Two flags, bPasswordExisted and bRemovingPassword, choose which operation
 * btn_OK_Click runs and which boxes the TextChanged handler checks. The constructor reads the
 * screen DPI and picks a scale mode before building the controls, then SetUIStyle reads the stored
 * hint to decide whether a password exists. Success and Cancel return to the first page through
 * SetComponentVisibility(false) plus label and button resets.
 */
using AlririoLib.Brand_Class;
using System.Drawing;
using System.Windows.Forms;
using AlririoLib.ENUM;
using AlririoLib.TextResource;
using System;
using Microsoft.Win32;
using System.ComponentModel;
using AlririoLib;

namespace PasswordCenter {
    
    public class PasswordCenterControl : UserControl {
        
        private IContainer components;
        private Label lbl_Title;
        private Label lbl_1st;
        private Button btn_CreateChangePassword;
        private TextBox textBox_1st;
        private TextBox textBox_2nd;
        private TextBox textBox_3rd;
        private TextBox textBox_4th;
        private Label lbl_PasswordLength;
        private Label lbl_2nd;
        private Label lbl_3rd;
        private Label lbl_4th;
        private Button btn_OK;
        private Button btn_Cancel;
        private Button btn_RemovePassword;
        private Label lbl_Hint;
        /// <summary>
        /// True when a password is stored. SetUIStyle sets it from the stored hint, a successful
        /// create sets it true, and a successful removal sets it false. btn_OK_Click and
        /// btn_CreateChangePassword_Click use it to choose between the create path and the
        /// change/remove path.
        /// </summary>
        private bool bPasswordExisted;
        /// <summary>
        /// Set only by the Remove button and cleared by firstPage or a successful removal. While it
        /// is set, the TextChanged handler leaves btn_OK alone, and btn_OK_Click verifies the
        /// password and then removes it instead of changing it.
        /// </summary>
        private bool bRemovingPassword;
        /// <summary>
        /// Whether the hint row is currently open. ShowHint compares against it so the rows below
        /// shift only when the state actually changes.
        /// </summary>
        private bool m_bShowHint;
        private eRYMessageBox messageBox;
        /// <summary>
        /// Title text as it stands after SetUIStyle. It is put back whenever the control returns to
        /// the first page, because the form pages overwrite lbl_Title.
        /// </summary>
        private string m_szTitleText;
        private CBrandBase m_brandFn;
        /// <summary>
        /// Scale applied to the separator drawn in OnPaint. It stays 1 until SetUIStyle copies the
        /// brand's DPI rate.
        /// </summary>
        private float DPIRate = 1F;
        private static int nMAX_HINT_LENGTH = 32;
        /// <summary>
        /// Upper bound checked by the TextChanged handler. In change mode it is also the MaxLength
        /// of the third box, which then holds the confirmed new password.
        /// </summary>
        private static int nMAX_PASSWORD_LENGTH = 12;
        
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Layout comes from the resource file. textBox_1st, textBox_2nd and textBox_3rd share one
        /// TextChanged handler, and textBox_4th has none because it only ever holds the hint. Both
        /// side buttons share one SizeChanged handler so their widths stay equal.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PasswordCenterControl));
            this.lbl_Title = new System.Windows.Forms.Label();
            this.lbl_1st = new System.Windows.Forms.Label();
            this.btn_CreateChangePassword = new System.Windows.Forms.Button();
            this.textBox_1st = new System.Windows.Forms.TextBox();
            this.textBox_2nd = new System.Windows.Forms.TextBox();
            this.textBox_3rd = new System.Windows.Forms.TextBox();
            this.textBox_4th = new System.Windows.Forms.TextBox();
            this.lbl_PasswordLength = new System.Windows.Forms.Label();
            this.lbl_2nd = new System.Windows.Forms.Label();
            this.lbl_3rd = new System.Windows.Forms.Label();
            this.lbl_4th = new System.Windows.Forms.Label();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.btn_RemovePassword = new System.Windows.Forms.Button();
            this.lbl_Hint = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbl_Title
            // 
            resources.ApplyResources(this.lbl_Title, "lbl_Title");
            this.lbl_Title.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(80)))), ((int)(((byte)(70)))));
            this.lbl_Title.Name = "lbl_Title";
            // 
            // lbl_1st
            // 
            resources.ApplyResources(this.lbl_1st, "lbl_1st");
            this.lbl_1st.Name = "lbl_1st";
            // 
            // btn_CreateChangePassword
            // 
            resources.ApplyResources(this.btn_CreateChangePassword, "btn_CreateChangePassword");
            this.btn_CreateChangePassword.MinimumSize = new System.Drawing.Size(113, 26);
            this.btn_CreateChangePassword.Name = "btn_CreateChangePassword";
            this.btn_CreateChangePassword.UseVisualStyleBackColor = true;
            this.btn_CreateChangePassword.Click += new System.EventHandler(this.btn_CreateChangePassword_Click);
            this.btn_CreateChangePassword.SizeChanged += new System.EventHandler(this.btn_CreateChangePassword_SizeChanged);
            // 
            // textBox_1st
            // 
            this.textBox_1st.AllowDrop = true;
            this.textBox_1st.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox_1st, "textBox_1st");
            this.textBox_1st.Name = "textBox_1st";
            this.textBox_1st.TextChanged += new System.EventHandler(this.textBox_1st_TextChanged);
            // 
            // textBox_2nd
            // 
            this.textBox_2nd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox_2nd, "textBox_2nd");
            this.textBox_2nd.Name = "textBox_2nd";
            this.textBox_2nd.TextChanged += new System.EventHandler(this.textBox_1st_TextChanged);
            // 
            // textBox_3rd
            // 
            this.textBox_3rd.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox_3rd, "textBox_3rd");
            this.textBox_3rd.Name = "textBox_3rd";
            this.textBox_3rd.TextChanged += new System.EventHandler(this.textBox_1st_TextChanged);
            // 
            // textBox_4th
            // 
            this.textBox_4th.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBox_4th, "textBox_4th");
            this.textBox_4th.Name = "textBox_4th";
            // 
            // lbl_PasswordLength
            // 
            resources.ApplyResources(this.lbl_PasswordLength, "lbl_PasswordLength");
            this.lbl_PasswordLength.Name = "lbl_PasswordLength";
            // 
            // lbl_2nd
            // 
            resources.ApplyResources(this.lbl_2nd, "lbl_2nd");
            this.lbl_2nd.Name = "lbl_2nd";
            // 
            // lbl_3rd
            // 
            resources.ApplyResources(this.lbl_3rd, "lbl_3rd");
            this.lbl_3rd.Name = "lbl_3rd";
            // 
            // lbl_4th
            // 
            resources.ApplyResources(this.lbl_4th, "lbl_4th");
            this.lbl_4th.Name = "lbl_4th";
            // 
            // btn_OK
            // 
            resources.ApplyResources(this.btn_OK, "btn_OK");
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            resources.ApplyResources(this.btn_Cancel, "btn_Cancel");
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // btn_RemovePassword
            // 
            resources.ApplyResources(this.btn_RemovePassword, "btn_RemovePassword");
            this.btn_RemovePassword.MinimumSize = new System.Drawing.Size(105, 26);
            this.btn_RemovePassword.Name = "btn_RemovePassword";
            this.btn_RemovePassword.UseVisualStyleBackColor = true;
            this.btn_RemovePassword.Click += new System.EventHandler(this.btn_RemovePassword_Click);
            this.btn_RemovePassword.SizeChanged += new System.EventHandler(this.btn_CreateChangePassword_SizeChanged);
            // 
            // lbl_Hint
            // 
            resources.ApplyResources(this.lbl_Hint, "lbl_Hint");
            this.lbl_Hint.Name = "lbl_Hint";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lbl_Hint);
            this.Controls.Add(this.btn_RemovePassword);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.lbl_PasswordLength);
            this.Controls.Add(this.textBox_4th);
            this.Controls.Add(this.textBox_3rd);
            this.Controls.Add(this.textBox_2nd);
            this.Controls.Add(this.textBox_1st);
            this.Controls.Add(this.btn_CreateChangePassword);
            this.Controls.Add(this.lbl_4th);
            this.Controls.Add(this.lbl_3rd);
            this.Controls.Add(this.lbl_2nd);
            this.Controls.Add(this.lbl_1st);
            this.Controls.Add(this.lbl_Title);
            this.Name = "PasswordCenterControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
        public PasswordCenterControl(CBrandBase brandFn) {
            // A Graphics object is needed before InitializeComponent to read the OS DPI. The value
            // is written back onto brandFn for other code that shares it.
            System.Drawing.Graphics gr = this.CreateGraphics();
            brandFn.OS_DPIValue = (int)gr.DpiX;
            bool appDPI = CheckResolutionSupported(brandFn.OS_DPIValue);
            AutoScaleMode =  (appDPI? AutoScaleMode.Dpi : AutoScaleMode.Font);
            this.InitializeComponent();
            // InitializeComponent sets AutoScaleMode to Dpi itself, so the choice made from the
            // resolution check is applied again afterwards.
            this.AutoScaleMode = (appDPI? AutoScaleMode.Dpi : AutoScaleMode.Font);
            gr.Dispose();
            BaseFunction.GetCurrentUICulture();
            messageBox = new eRYMessageBox(brandFn);
            // OK stays disabled until the TextChanged handler finds valid lengths.
            btn_OK.Enabled = false;
            // m_brandFn must be assigned before SetUIStyle, which reads its colour and DPI rates.
            m_brandFn = brandFn;
            SetUIStyle();
        }
        
        /// <summary>
        /// Returns false when the 774x489 layout, scaled by the OS DPI, is wider than the primary
        /// monitor or taller than the monitor minus the height of a tray window docked at the top or
        /// bottom. At 144 DPI the layout needs 1161x733, because 489*144/96 = 733.5 truncates.
        /// Multiplying before dividing keeps that truncation to one step.
        /// </summary>
        public bool CheckResolutionSupported(int currentOSDPI){
            //Parameter Initialization
            AlririoLib.Struct.RECT rect = new AlririoLib.Struct.RECT();
            int hwnd;
            hwnd = AlririoLib.eRyImport.FindWindow("Shell_TrayWnd", "");
            //Get window rectangle of hwnd
            AlririoLib.eRyImport.GetWindowRect(hwnd, ref rect);
            //get windows task bar height; one docked at the left or right takes none of the screen's height
            int taskbarHeight = ((rect.right - rect.left) >= (rect.bottom - rect.top)) ? (rect.bottom - rect.top) : 0;
            //obtain system monitor size 
            int screenWidth, screenHeight, setupWidth, setupHeight;
            screenWidth =  SystemInformation.PrimaryMonitorSize.Width;
            // For example, a 1920x1080 monitor with a 40-pixel taskbar at the bottom leaves 1040.
            // At 192 DPI the layout needs 1548x978, which still fits.
            screenHeight = SystemInformation.PrimaryMonitorSize.Height - taskbarHeight;
            //calculate setup width & height depend on current OS DPI.
            setupWidth = 774 * currentOSDPI / 96;	// Setup width = 774
            setupHeight =489 * currentOSDPI / 96; 	// Setup height = 489
            //compare setup's height & width with system montiro's size
            if(setupWidth > screenWidth || setupHeight > screenHeight)
            {
                return false;
            }
            return true; 
        }

        /// <summary>
        /// Order matters here. SetTextForMUI first writes the no-password texts, and these are
        /// overwritten only if a hint is found. The title is captured only after it is set, and
        /// fonts are scaled last.
        /// </summary>
        private void SetUIStyle() {
            lbl_Title.ForeColor = m_brandFn.m_colorBrand;
            lbl_Title.Text = MyTextResource.PasswordProtectionTitle;
            // The third box holds the hint in create mode and the fourth box holds it in change
            // mode, so both start at the hint limit.
            textBox_3rd.MaxLength = nMAX_HINT_LENGTH;
            textBox_4th.MaxLength = nMAX_HINT_LENGTH;
            DPIRate = m_brandFn.DPIRateValue;

            SetTextForMUI();
            
            // Any non-empty stored hint counts as an existing password.
            bPasswordExisted = (PasswordManager.ReadPasswordHint(PasswordManager.Target.PASSWORD) != "");
            if (bPasswordExisted) {
                lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Enabled;
                btn_CreateChangePassword.Text = MyTextResource.ChangePassword;
                btn_RemovePassword.Visible = true;
            }
           
            m_szTitleText = lbl_Title.Text;

            // Fonts scale by fOS_DPIRateValue, while the painted separator uses DPIRateValue.
            lbl_Title.Font = CommonFuncs.ChangeFontSize(lbl_Title.Font, m_brandFn.fOS_DPIRateValue);
            lbl_1st.Font = CommonFuncs.ChangeFontSize(lbl_1st.Font, m_brandFn.fOS_DPIRateValue);
            btn_CreateChangePassword.Font = CommonFuncs.ChangeFontSize(btn_CreateChangePassword.Font, m_brandFn.fOS_DPIRateValue);
            textBox_1st.Font = CommonFuncs.ChangeFontSize(textBox_1st.Font, m_brandFn.fOS_DPIRateValue);
            textBox_2nd.Font = CommonFuncs.ChangeFontSize(textBox_2nd.Font, m_brandFn.fOS_DPIRateValue);
            textBox_3rd.Font = CommonFuncs.ChangeFontSize(textBox_3rd.Font, m_brandFn.fOS_DPIRateValue);
            textBox_4th.Font = CommonFuncs.ChangeFontSize(textBox_4th.Font, m_brandFn.fOS_DPIRateValue);
            lbl_PasswordLength.Font = CommonFuncs.ChangeFontSize(lbl_PasswordLength.Font, m_brandFn.fOS_DPIRateValue);
            lbl_2nd.Font = CommonFuncs.ChangeFontSize(lbl_2nd.Font, m_brandFn.fOS_DPIRateValue);
            lbl_3rd.Font = CommonFuncs.ChangeFontSize(lbl_3rd.Font, m_brandFn.fOS_DPIRateValue);
            lbl_4th.Font = CommonFuncs.ChangeFontSize(lbl_4th.Font, m_brandFn.fOS_DPIRateValue);
            btn_OK.Font = CommonFuncs.ChangeFontSize(btn_OK.Font, m_brandFn.fOS_DPIRateValue);
            btn_Cancel.Font = CommonFuncs.ChangeFontSize(btn_Cancel.Font, m_brandFn.fOS_DPIRateValue);
            btn_RemovePassword.Font = CommonFuncs.ChangeFontSize(btn_RemovePassword.Font, m_brandFn.fOS_DPIRateValue);
            lbl_Hint.Font = CommonFuncs.ChangeFontSize(lbl_Hint.Font, m_brandFn.fOS_DPIRateValue);
        }

        /// <summary>
        /// Reads the registry on every call and does not depend on bPasswordExisted. It returns
        /// true only when the key opens and has a PDATA value, and it closes the key only when it
        /// was opened.
        /// </summary>
        public bool IsPasswordExisted {
            get {
                bool retval = false;
                RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OEM\Recovery Management\Framework");
                if (softwareKey != null) {
                    if (softwareKey.GetValue("PDATA") != null) {
                        retval = true;
                    }
                    softwareKey.Close();
                }
                return retval;
            }
        }
        
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(190, 190, 190)))
                g.DrawLine(pen, new System.Drawing.Point((int)(15 * DPIRate), (int)(50 * DPIRate)), new System.Drawing.Point((int)(533 * DPIRate), (int)(50 * DPIRate)));
        }

        /// <summary>
        /// Switches between the form page (true) and the first page (false); the Create/Change
        /// button always takes the opposite state. It leaves lbl_1st, lbl_4th, textBox_4th and
        /// btn_RemovePassword alone, so every caller sets those itself.
        /// </summary>
        private void SetComponentVisibility(bool bVisible) {
            textBox_1st.Visible = bVisible;
            textBox_2nd.Visible = bVisible;
            textBox_3rd.Visible = bVisible;
            lbl_2nd.Visible = bVisible;
            lbl_3rd.Visible = bVisible;
            btn_OK.Visible = bVisible;
            btn_Cancel.Visible = bVisible;
            lbl_PasswordLength.Visible = bVisible;
            btn_CreateChangePassword.Visible = !bVisible;
        }

        /// <summary>
        /// Writes the texts for the no-password state. SetUIStyle overrides some of them when a
        /// password exists.
        /// </summary>
        private void SetTextForMUI() {
            lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Disabled;
            btn_CreateChangePassword.Text = MyTextResource.CreatePassword;
            lbl_PasswordLength.Text = MyTextResource.PasswordLength;
            btn_RemovePassword.Text = MyTextResource.RemovePassword;
            btn_OK.Text = MyTextResource.OK;
            btn_Cancel.Text = MyTextResource.Cancel;
        }

        private void ClearTextBoxValue() {
            textBox_1st.Text = "";
            textBox_2nd.Text = "";
            textBox_3rd.Text = "";
            textBox_4th.Text = "";
        }

        /// <summary>
        /// The caption is chosen from bPasswordExisted before it changes, so callers must call this
        /// while the flag still holds the old state. A mismatch or invalid-character result keeps
        /// the form open with focus on the first box. Only OK switches to the first page in the
        /// enabled state and sets bPasswordExisted. Any other result returns with no message and no
        /// layout change.
        /// </summary>
        private void ShowPasswordCreatingResult(PasswordManager.OpResult opResult) {
            string resultCaption;
            if (bPasswordExisted) {
                resultCaption = MyTextResource.ChangePassword;
            } else {
                resultCaption = MyTextResource.CreatePassword;
            }
            switch (opResult) {
                case PasswordManager.OpResult.PASSWORD_INCONSISTENCY:
                    messageBox.ShowMessage(MyTextResource.PasswordNotMatch, resultCaption, MESSAGEBOX_ICON.MB_ICONEXCLAMATION, MESSAGEBOX_BUTTON.MB_OK);
                    textBox_1st.Focus();
                    return;
                case PasswordManager.OpResult.INVALID_CHARACTER:
                    messageBox.ShowMessage(MyTextResource.InvalidCharacter + "\n" + MyTextResource.ValidCharacterFormat, resultCaption, MESSAGEBOX_ICON.MB_ICONEXCLAMATION, MESSAGEBOX_BUTTON.MB_OK);
                    textBox_1st.Focus();
                    return;
                default:
                    if (opResult == PasswordManager.OpResult.OK) {
                        if (bPasswordExisted) {
                            messageBox.ShowMessage(MyTextResource.PasswordChanged, resultCaption, MESSAGEBOX_ICON.MB_ICONINFORMATION, MESSAGEBOX_BUTTON.MB_OK);
                        } else {
                            messageBox.ShowMessage(MyTextResource.PasswordCreated, resultCaption, MESSAGEBOX_ICON.MB_ICONINFORMATION, MESSAGEBOX_BUTTON.MB_OK);
                        }
                        SetComponentVisibility(false);
                        lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Enabled;
                        lbl_Title.Text = m_szTitleText;
                        btn_CreateChangePassword.Text = MyTextResource.ChangePassword;
                        btn_RemovePassword.Visible = true;
                        bPasswordExisted = true;
                        lbl_4th.Visible = false;
                        return;
                    }
                    return;
            }
        }

        private void ShowHint(bool showHint) {
            int imove = 1;

            // XOR is true only when the requested state differs from the current one. Otherwise
            // imove is 0 and nothing moves. With a 20-pixel hint label, ShowHint(true) moves the
            // rows down 20, a second ShowHint(true) moves them 0, and ShowHint(false) moves them
            // back up 20.
            if (m_bShowHint ^ showHint) {
                m_bShowHint = showHint;
            }
            else {
                imove = 0;
            }
            if (showHint) {
                lbl_2nd.Location = new Point(lbl_2nd.Location.X, lbl_2nd.Location.Y + lbl_Hint.Size.Height * imove);
                lbl_3rd.Location = new Point(lbl_3rd.Location.X, lbl_3rd.Location.Y + lbl_Hint.Size.Height * imove);
                lbl_4th.Location = new Point(lbl_4th.Location.X, lbl_4th.Location.Y + lbl_Hint.Size.Height * imove);
                textBox_2nd.Location = new Point(textBox_2nd.Location.X, textBox_2nd.Location.Y + lbl_Hint.Size.Height * imove);
                textBox_3rd.Location = new Point(textBox_3rd.Location.X, textBox_3rd.Location.Y + lbl_Hint.Size.Height * imove);
                textBox_4th.Location = new Point(textBox_4th.Location.X, textBox_4th.Location.Y + lbl_Hint.Size.Height * imove);
                // The length note is realigned to the second row after the move.
                lbl_PasswordLength.Location = new Point(lbl_PasswordLength.Location.X, lbl_2nd.Location.Y);
                lbl_Hint.Visible = true;
                // The hint is read from PasswordManager each time it is shown.
                lbl_Hint.Text = MyTextResource.PasswordHint + " : " + PasswordManager.ReadPasswordHint(PasswordManager.Target.HINT);
            }
            else {
                lbl_2nd.Location = new Point(lbl_2nd.Location.X, lbl_2nd.Location.Y - lbl_Hint.Size.Height * imove);
                lbl_3rd.Location = new Point(lbl_3rd.Location.X, lbl_3rd.Location.Y - lbl_Hint.Size.Height * imove);
                lbl_4th.Location = new Point(lbl_4th.Location.X, lbl_4th.Location.Y - lbl_Hint.Size.Height * imove);
                textBox_2nd.Location = new Point(textBox_2nd.Location.X, textBox_2nd.Location.Y - lbl_Hint.Size.Height * imove);
                textBox_3rd.Location = new Point(textBox_3rd.Location.X, textBox_3rd.Location.Y - lbl_Hint.Size.Height * imove);
                textBox_4th.Location = new Point(textBox_4th.Location.X, textBox_4th.Location.Y - lbl_Hint.Size.Height * imove);
                lbl_PasswordLength.Location = new Point(lbl_PasswordLength.Location.X, lbl_2nd.Location.Y);
                lbl_Hint.Visible = false;
            }
        }

        /// <summary>
        /// Create mode uses three boxes: new password, confirmation, and a plain-text hint. Change
        /// mode uses four: original, new, masked confirmation, and hint. The visibility of
        /// textBox_4th is what the TextChanged handler uses to tell the two modes apart.
        /// </summary>
        private void btn_CreateChangePassword_Click(object sender, System.EventArgs e) {
            btn_OK.Enabled = false;
            SetComponentVisibility(true);
            if (!bPasswordExisted) {
                btn_CreateChangePassword.Visible = false;

                lbl_Title.Text = MyTextResource.CreatePassword;

                lbl_1st.Text = MyTextResource.NewPassword;
                lbl_2nd.Text = MyTextResource.ConfirmNewPassword;
                lbl_3rd.Text = MyTextResource.PasswordHint + ":";
                // Clears any mask left on the third box from an earlier change-mode visit, so the
                // hint is readable.
                textBox_3rd.PasswordChar = '\0';
                textBox_3rd.MaxLength = nMAX_HINT_LENGTH;
                // In create mode the length note sits beside the first box, which holds the new
                // password.
                lbl_PasswordLength.Location = new Point(lbl_PasswordLength.Location.X, lbl_1st.Location.Y);
                return;
            }
            lbl_Title.Text = MyTextResource.ChangePassword;
            lbl_1st.Text = MyTextResource.OriginalPassword;
            lbl_2nd.Text = MyTextResource.NewPassword;
            lbl_3rd.Text = MyTextResource.ConfirmNewPassword;
            lbl_4th.Text = MyTextResource.PasswordHint + ":";
            lbl_4th.Visible = true;
            // UseSystemPasswordChar takes precedence over PasswordChar when true, so it is turned
            // off for the '*' mask to apply.
            textBox_3rd.UseSystemPasswordChar = false;
            textBox_3rd.PasswordChar = '*';
            lbl_PasswordLength.Location = new Point(lbl_PasswordLength.Location.X, lbl_2nd.Location.Y);
            textBox_4th.Visible = true;
            btn_RemovePassword.Visible = false;

            // The third box now holds the confirmed password, so its limit switches from the hint
            // length to the password length.
            textBox_3rd.MaxLength = nMAX_PASSWORD_LENGTH;
            textBox_4th.MaxLength = nMAX_HINT_LENGTH;
        }

        /// <summary>
        /// Shows only the first box and does not call SetComponentVisibility. OK is enabled at once
        /// because the TextChanged handler does nothing while bRemovingPassword is set.
        /// </summary>
        private void btn_RemovePassword_Click(object sender, System.EventArgs e) {
            btn_OK.Enabled = true;
            bRemovingPassword = true;
            lbl_1st.Visible = true;
            textBox_1st.Visible = true;
            btn_RemovePassword.Visible = false;
            btn_CreateChangePassword.Visible = false;
            lbl_1st.Text = MyTextResource.Password;
            btn_OK.Visible = true;
            btn_Cancel.Visible = true;
        }
  
        private void btn_OK_Click(object sender, System.EventArgs e) {
            if (!bPasswordExisted) {
                //For create new password!! 
                PasswordManager.OpResult opResult = PasswordManager.CreateNewPassword(textBox_1st.Text, textBox_2nd.Text, textBox_3rd.Text, true);
                if (opResult == PasswordManager.OpResult.OK) {
                    PasswordFunctions.SetHiddenPartPassHint(textBox_1st.Text, textBox_3rd.Text);
                }
                // Called while bPasswordExisted is still false, so the caption reads Create. On
                // success this call sets the flag true and shows the first page. On failure the
                // form stays open and the boxes are cleared at the end of this method.
                ShowPasswordCreatingResult(opResult);
            }
            else {
                //For change password or removing password!
                if (!bRemovingPassword) {
                    //For changing password!!!
                    string originalPassword = textBox_1st.Text;
                    if (!PasswordManager.IsPasswordCorrect(originalPassword)) {
                        //original password of changing password is wrong!
                        messageBox.ShowMessage(MyTextResource.PasswordIsIncorrect, MyTextResource.WrongPassword, MESSAGEBOX_ICON.MB_ICONEXCLAMATION, MESSAGEBOX_BUTTON.MB_OK);
                        // Opens the hint row and shifts the rows below it before the boxes are
                        // cleared for another try.
                        ShowHint(true);
                        textBox_1st.Focus();
                        ClearTextBoxValue();
                        return;
                    }
                    
                    // In change mode the new password, confirmation and hint come from boxes two,
                    // three and four.
                    PasswordManager.OpResult opResult = PasswordManager.CreateNewPassword(textBox_2nd.Text, textBox_3rd.Text, textBox_4th.Text, true);
                    if (PasswordManager.OpResult.OK == opResult) {
                        PasswordFunctions.SetHiddenPartPassHint(textBox_2nd.Text, textBox_4th.Text);
                    }
                    ShowPasswordCreatingResult(opResult);
                    ClearTextBoxValue();
                    // On failure the form stays open, since ShowPasswordCreatingResult has already
                    // focused the first box. Only success closes the hint row.
                    if (opResult != PasswordManager.OpResult.OK) {
                        return;
                    }
                    ShowHint(false);
                } else {
                    if (!PasswordManager.IsPasswordCorrect(textBox_1st.Text)) {
                        messageBox.ShowMessage(MyTextResource.PasswordIsIncorrect, MyTextResource.WrongPassword, MESSAGEBOX_ICON.MB_ICONEXCLAMATION, MESSAGEBOX_BUTTON.MB_OK); 
                        // The hint label is shown directly without ShowHint, so no rows move and
                        // m_bShowHint is unchanged. Only the first box is visible in remove mode.
                        lbl_Hint.Visible = true;
                        lbl_Hint.Text = MyTextResource.PasswordHint + " : " + PasswordManager.ReadPasswordHint(PasswordManager.Target.HINT);
                        textBox_1st.Focus();
                        ClearTextBoxValue();
                        return;
                    }
                    // The success message is shown before the stored password and its hidden-part
                    // copy are deleted.
                    messageBox.ShowMessage(MyTextResource.PasswordRemoved, MyTextResource.PasswordRemovedCaption, MESSAGEBOX_ICON.MB_ICONINFORMATION, MESSAGEBOX_BUTTON.MB_OK);
                    lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Disabled;
                    btn_CreateChangePassword.Text = MyTextResource.CreatePassword;
                    btn_RemovePassword.Visible = false;
                    PasswordManager.RemovePassword();
                    PasswordFunctions.DeletePasswordInHiddenPart();
                    bPasswordExisted = false;
                    bRemovingPassword = false;
                }
                // Reached after a successful change or removal. It restores the first page and
                // hides the change-mode fourth row.
                SetComponentVisibility(false);
                lbl_Title.Text = m_szTitleText;
                lbl_4th.Visible = false;
                textBox_4th.Visible = false;
            }
            // Runs on every path that does not return early, including a failed create.
            ClearTextBoxValue();
            btn_OK.Enabled = false;
            lbl_Hint.Visible = false;
        }

        private void btn_Cancel_Click(object sender, System.EventArgs e) {
            firstPage();
        }

        //add public method to return password center control to the first page
        public void firstPage() {
            // Cancel ends any pending removal. Both branches return to the first page, and the
            // branch decides whether the status and buttons read Enabled or Disabled.
            // ShowHint(false) moves the rows back only if the hint row was open.
            bRemovingPassword = false;
            if (!bPasswordExisted) {
                SetComponentVisibility(false);
                lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Disabled;
                lbl_Title.Text = m_szTitleText;
                btn_CreateChangePassword.Text = MyTextResource.CreatePassword;
                btn_RemovePassword.Visible = false;
                lbl_4th.Visible = false;
            } else {
                SetComponentVisibility(false);
                lbl_1st.Text = MyTextResource.PasswordProtection + ": " + MyTextResource.Enabled;
                lbl_Title.Text = m_szTitleText;
                btn_CreateChangePassword.Text = MyTextResource.ChangePassword;
                btn_RemovePassword.Visible = true;
                lbl_4th.Visible = false;
                textBox_4th.Visible = false;
            }
            ShowHint(false);
            ClearTextBoxValue();
            btn_OK.Enabled = false;
        }

        /// <summary>
        /// Shared by the first three boxes. In create mode (fourth box hidden) the new password and
        /// confirmation in boxes one and two must each be 4 to 12 characters long. In change mode
        /// boxes two and three are checked, and the original password in box one is not
        /// length-checked. For example, "abc" keeps OK disabled and "abcd" in both checked boxes
        /// enables it.
        /// </summary>
        private void textBox_1st_TextChanged(object sender, System.EventArgs e) {
            // While removing, OK stays enabled whatever is typed.
            if (!bRemovingPassword) {
                if (!textBox_4th.Visible) {
                    btn_OK.Enabled = textBox_1st.Text.Length >= 4 && textBox_2nd.Text.Length >= 4 && textBox_1st.Text.Length <= nMAX_PASSWORD_LENGTH && textBox_2nd.Text.Length <= nMAX_PASSWORD_LENGTH;
                    return;
                }
                btn_OK.Enabled = textBox_2nd.Text.Length >= 4 && textBox_3rd.Text.Length >= 4 && textBox_2nd.Text.Length <= nMAX_PASSWORD_LENGTH && textBox_3rd.Text.Length <= nMAX_PASSWORD_LENGTH;
            }
        }

        /// <summary>
        /// Shared by btn_CreateChangePassword and btn_RemovePassword: both keep the wider of the two
        /// widths. Setting the narrower one raises SizeChanged again, which stops because the widths
        /// are then equal.
        /// </summary>
        private void btn_CreateChangePassword_SizeChanged(object sender, System.EventArgs e) {
            btn_CreateChangePassword.Width = btn_RemovePassword.Width = System.Math.Max(btn_CreateChangePassword.Width, btn_RemovePassword.Width);
        }
    }
}
