/*
 * A modal message box form that adapts to screen DPI and returns which button the user chose. Each
 * constructor reads the screen DPI. It turns DPI autoscaling off when the scaled form would not
 * fit the primary monitor. It then builds the controls and stores a brand object that supplies
 * scale factors and icon images. ShowMessage fills in the text, icon and buttons, then blocks in
 * ShowDialog. The click handlers set dialogResult, and FormClosed sets it when the form closes any
 * other way. Init must run before InitMessageBoxSize, because the resize reads m_brandFn and
 * re-saves the button positions.
 */
namespace PasswordCenter
{
    using AlririoLib;
    using AlririoLib.ENUM;
    using AlririoLib.TextResource;
    using AlririoLib.Brand_Class;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    public class eRYMessageBox : System.Windows.Forms.Form
    {
        /// <summary>
        /// Returned by ShowMessage once the modal loop ends; written only by the two click handlers
        /// and FormClosed.
        /// </summary>
        public AlririoLib.ENUM.MESSAGE_DIALOG_RESULT dialogResult;
        /// <summary>
        /// Set by Init; InitMessageBoxSize and GetIconImage dereference it, so every constructor
        /// calls Init before either can run.
        /// </summary>
        private AlririoLib.Brand_Class.CBrandBase m_brandFn;
        /// <summary>
        /// Only OK_Cancel maps to OK/CANCEL results; every other value, OK included, maps to
        /// YES/NO.
        /// </summary>
        private AlririoLib.ENUM.MESSAGEBOX_BUTTON m_MessageBoxBtn;
        /// <summary>
        /// Button positions after layout; ShowMessage restores them because the OK-only layout
        /// moves the OK/Yes button onto the Cancel/No spot.
        /// </summary>
        private Point m_Location_OK_Yes;
        private Point m_Location_Cancel_No;
        /// <summary>
        /// True only between an OK/Yes click and the FormClosed that follows it, so the close
        /// handler keeps that result.
        /// </summary>
        private bool bOKYesClick;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btn_Cancel_No;
        private System.Windows.Forms.Button btn_OK_Yes;
        private PictureBox messageBox_Icon;
        private Label lbl_Message;

        /// <summary>
        /// AutoScaleMode is set before and again after InitializeComponent. The designer code
        /// assigns Dpi itself, so the second assignment keeps None in place when the form would not
        /// fit.
        /// </summary>
        public eRYMessageBox()
        {
            Graphics g;
            bool b;

            g = this.CreateGraphics();

            // This.Size is read before InitializeComponent sets ClientSize, so the check measures
            // the form as it stands at that moment.
            b = CheckResolutionSupported((int)g.DpiX);
            this.AutoScaleMode = ((b) ? AutoScaleMode.Dpi : AutoScaleMode.None);

            this.InitializeComponent();

            this.AutoScaleMode = ((b) ? AutoScaleMode.Dpi : AutoScaleMode.None);

            g.Dispose();

            // With no brand object given, Init derives one from the form's current autoscale
            // dimensions.
            Init();
        }

        public eRYMessageBox(AlririoLib.ENUM.MESSAGEBOX_SIZE mSize)
        {
            Graphics g;
            bool b;

            g = this.CreateGraphics();

            b = CheckResolutionSupported((int)g.DpiX);
            this.AutoScaleMode = ((b) ? System.Windows.Forms.AutoScaleMode.Dpi : System.Windows.Forms.AutoScaleMode.None);

            this.InitializeComponent();

            this.AutoScaleMode = ((b) ? System.Windows.Forms.AutoScaleMode.Dpi : System.Windows.Forms.AutoScaleMode.None);

            g.Dispose();

            Init();
            // Must follow Init: the resize multiplies by m_brandFn's rates.
            InitMessageBoxSize(mSize);
        }

        public eRYMessageBox(AlririoLib.Brand_Class.CBrandBase brandFn)
        {
            Graphics g;
            bool b;

            //==== DPI Rate 計算 Start ==========================
            g = this.CreateGraphics();
            // Writes the measured DPI into the caller's brand object, so the caller sees the
            // change too.
            brandFn.OS_DPIValue = (int)g.DpiX;

            b = CheckResolutionSupported(brandFn.OS_DPIValue);
            this.AutoScaleMode = ((b) ? AutoScaleMode.Dpi : AutoScaleMode.None);

            this.InitializeComponent();

            this.AutoScaleMode = ((b) ? AutoScaleMode.Dpi : AutoScaleMode.None);

            g.Dispose();

            Init(brandFn);
        }

        public eRYMessageBox(AlririoLib.ENUM.MESSAGEBOX_SIZE mSize, AlririoLib.Brand_Class.CBrandBase brandFn)
        {
            Graphics g;
            bool b;

            g = this.CreateGraphics();
            brandFn.OS_DPIValue = (int)g.DpiX;

            b = CheckResolutionSupported(brandFn.OS_DPIValue);
            this.AutoScaleMode = ((b) ? System.Windows.Forms.AutoScaleMode.Dpi : System.Windows.Forms.AutoScaleMode.None);

            this.InitializeComponent();

            this.AutoScaleMode = ((b) ? System.Windows.Forms.AutoScaleMode.Dpi : System.Windows.Forms.AutoScaleMode.None);

            g.Dispose();

            Init(brandFn);
            // Runs after Init(brandFn) so the resize uses that object's rates and saves the moved
            // button positions last.
            InitMessageBoxSize(mSize);
        }

        /// <summary>
        /// Check the resolution is or not supported by 100% Scale.
        /// </summary>
        public bool CheckResolutionSupported(int currentOSDPI)
        {
            AlririoLib.Struct.RECT rect = new AlririoLib.Struct.RECT();
            // Looks up the taskbar window by its class name so its rectangle can be measured.
            int hWnd = AlririoLib.eRyImport.FindWindow("Shell_TrayWnd", "");
            AlririoLib.eRyImport.GetWindowRect(hWnd, ref rect);
            int taskbar_Y;
            int currentSizeWidth, currentSizeHeight;
            int resolutionWidth, resolutionHeight;

            // A taskbar docked at the left or right spans the screen's height and takes none of it.
            taskbar_Y = ((rect.right - rect.left) >= (rect.bottom - rect.top)) ? (rect.bottom - rect.top) : 0;  //== 可能自動跳出來導致判斷出錯 ==========
            System.Drawing.Size screenRes = System.Windows.Forms.SystemInformation.PrimaryMonitorSize;

            resolutionWidth = screenRes.Width;
            // Only the height is reduced; a side taskbar gives taskbar_Y 0 and the width is not
            // reduced either.
            resolutionHeight = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - taskbar_Y;

            //==== 換算 ==========
            currentSizeWidth = this.Size.Width * currentOSDPI / 96;
            currentSizeHeight = this.Size.Height * currentOSDPI / 96;

            if (currentSizeWidth > resolutionWidth || currentSizeHeight > resolutionHeight)
            {
                return false;
            }
            return true;
        }

        private void SetUIStyle()
        {

        }

        private void InitMessageBoxSize(AlririoLib.ENUM.MESSAGEBOX_SIZE mSize)
        {
            // Extra pixels added for taller messages. TWO_ROW and any unlisted value both add 40.
            int nSetRowSize;
            switch (mSize)
            {
                case AlririoLib.ENUM.MESSAGEBOX_SIZE.TWO_ROW:
                    nSetRowSize = 40;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_SIZE.THREE_ROW:
                    nSetRowSize = 50;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_SIZE.FOUR_ROW:
                    nSetRowSize = 60;
                    break;
                default:
                    nSetRowSize = 40;
                    break;
            }

            // Example: THREE_ROW with DPIRateValue 1.0 and fOS_DPIRateValue 1.5 gives 50*1.5 = 75
            // pixels.
            nSetRowSize = (int)(nSetRowSize * this.m_brandFn.DPIRateValue * this.m_brandFn.fOS_DPIRateValue);

            this.Size = new System.Drawing.Size(Size.Width, Size.Height + nSetRowSize);
            this.lbl_Message.Size = new Size(this.lbl_Message.Size.Width, this.lbl_Message.Size.Height + nSetRowSize);
            // The icon moves by half the growth so it stays centred beside the taller label.
            this.messageBox_Icon.Location = new Point(this.messageBox_Icon.Location.X, this.messageBox_Icon.Location.Y + (nSetRowSize / 2));
            this.btn_OK_Yes.Location = new Point(this.btn_OK_Yes.Location.X, this.btn_OK_Yes.Location.Y + nSetRowSize);
            this.btn_Cancel_No.Location = new Point(this.btn_Cancel_No.Location.X, this.btn_Cancel_No.Location.Y + nSetRowSize);
            // ShowMessage restores these, so they move with the buttons.
            m_Location_OK_Yes = btn_OK_Yes.Location;
            m_Location_Cancel_No = btn_Cancel_No.Location;
        }

        /// <summary>
        /// Moves the label to stringPosition; the new position stays for later calls on the same
        /// instance.
        /// </summary>
        public AlririoLib.ENUM.MESSAGE_DIALOG_RESULT ShowMessage(string message, string caption, System.Drawing.Point stringPosition, AlririoLib.ENUM.MESSAGEBOX_ICON iconType, AlririoLib.ENUM.MESSAGEBOX_BUTTON messageBoxBtn)
        {
            this.lbl_Message.Text = message;
            this.Text = caption;
            this.lbl_Message.Location = stringPosition;
            this.m_MessageBoxBtn = messageBoxBtn;

            // Values not listed leave the button texts as they were.
            switch (messageBoxBtn)
            {
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK:
                    this.btn_OK_Yes.Text = MyTextResource.OK;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK_Cancel:
                    this.btn_OK_Yes.Text = MyTextResource.OK;
                    this.btn_Cancel_No.Text = MyTextResource.Cancel;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.Yes_No:
                    this.btn_OK_Yes.Text = MyTextResource.Yes;
                    this.btn_Cancel_No.Text = MyTextResource.No;
                    break;
            }
            this.messageBox_Icon.Image = GetIconImage(iconType);

            // With only OK, Cancel/No is hidden and OK/Yes takes its place. The else branch
            // restores both saved positions, because an earlier OK-only call may have moved
            // OK/Yes.
            if (messageBoxBtn == AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK)
            {
                this.btn_Cancel_No.Visible = false;
                this.btn_OK_Yes.Location = this.btn_Cancel_No.Location;
            }
            else
            {
                this.btn_Cancel_No.Location = m_Location_Cancel_No;
                this.btn_OK_Yes.Location = m_Location_OK_Yes;

                this.btn_Cancel_No.Visible = true;
            }
            // Blocks until a handler or the user closes the form; dialogResult is already set by
            // then.
            this.ShowDialog();

            return dialogResult;
        }

        /// <summary>
        /// Same as the other overload, but it leaves the label wherever the designer or an earlier
        /// call put it.
        /// </summary>
        public AlririoLib.ENUM.MESSAGE_DIALOG_RESULT ShowMessage(string message, string caption, AlririoLib.ENUM.MESSAGEBOX_ICON iconType, AlririoLib.ENUM.MESSAGEBOX_BUTTON messageBoxBtn)
        {
            this.lbl_Message.Text = message;
            this.Text = caption;
            this.m_MessageBoxBtn = messageBoxBtn;

            switch (messageBoxBtn)
            {
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK:
                    this.btn_OK_Yes.Text = MyTextResource.OK;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK_Cancel:
                    this.btn_OK_Yes.Text = MyTextResource.OK;
                    this.btn_Cancel_No.Text = MyTextResource.Cancel;
                    break;
                case AlririoLib.ENUM.MESSAGEBOX_BUTTON.Yes_No:
                    this.btn_OK_Yes.Text = MyTextResource.Yes;
                    this.btn_Cancel_No.Text = MyTextResource.No;
                    break;
            }
            this.messageBox_Icon.Image = GetIconImage(iconType);

            if (messageBoxBtn == AlririoLib.ENUM.MESSAGEBOX_BUTTON.OK)
            {
                this.btn_Cancel_No.Visible = false;
                this.btn_OK_Yes.Location = this.btn_Cancel_No.Location;
            }
            else
            {
                this.btn_Cancel_No.Location = m_Location_Cancel_No;
                this.btn_OK_Yes.Location = m_Location_OK_Yes;

                this.btn_Cancel_No.Visible = true;
            }
            this.ShowDialog();

            return dialogResult;
        }

        /// <summary>
        /// For the OK-only set this yields YES, not OK, since only OK_Cancel maps to OK.
        /// </summary>
        private void btn_OK_Yes_Click(object sender, EventArgs e)
        {
            // Set before Close so FormClosed, which runs during Close, does not overwrite the
            // result.
            bOKYesClick = true;
            if (this.m_MessageBoxBtn == MESSAGEBOX_BUTTON.OK_Cancel)
            {
                this.dialogResult = MESSAGE_DIALOG_RESULT.OK;
            }
            else
            {
                this.dialogResult = MESSAGE_DIALOG_RESULT.YES;
            }
            this.Close();
        }

        /// <summary>
        /// Returns CANCEL for OK_Cancel and NO for every other set.
        /// </summary>
        private void btn_Cancel_No_Click(object sender, EventArgs e)
        {
            bOKYesClick = false;
            if (this.m_MessageBoxBtn == MESSAGEBOX_BUTTON.OK_Cancel)
            {
                this.dialogResult = MESSAGE_DIALOG_RESULT.CANCEL;
            }
            else
            {
                this.dialogResult = MESSAGE_DIALOG_RESULT.NO;
            }
            this.Close();
        }

        /// <summary>
        /// Uses the X autoscale dimension as the DPI value for choosing the brand object.
        /// </summary>
        private void Init()
        {
            AlririoLib.Brand_Class.CBrandBase fn;

            fn = AlririoLib.Brand_Class.CBrandBase.GetBrandFnObj((int)this.CurrentAutoScaleDimensions.ToPointF().X);
            Init(fn);
        }

        /// <summary>
        /// Saves button positions after InitializeComponent and scales the three controls' fonts by
        /// the OS DPI rate.
        /// </summary>
        private void Init(AlririoLib.Brand_Class.CBrandBase brandFn)
        {
            m_brandFn = brandFn;

            // These are saved after InitializeComponent, so they are the laid-out positions that
            // ShowMessage restores. InitMessageBoxSize saves them again after moving the buttons.
            m_Location_OK_Yes = btn_OK_Yes.Location;
            m_Location_Cancel_No = btn_Cancel_No.Location;

            this.btn_Cancel_No.Font = CommonFuncs.ChangeFontSize(btn_Cancel_No.Font, this.m_brandFn.fOS_DPIRateValue);
            this.btn_OK_Yes.Font = CommonFuncs.ChangeFontSize(btn_OK_Yes.Font, this.m_brandFn.fOS_DPIRateValue);
            this.lbl_Message.Font = CommonFuncs.ChangeFontSize(lbl_Message.Font, this.m_brandFn.fOS_DPIRateValue);
        }

        /// <summary>
        /// Any icon value not listed falls back to the OK icon.
        /// </summary>
        private Image GetIconImage(AlririoLib.ENUM.MESSAGEBOX_ICON iconType)
        {
            switch (iconType)
            {
                case AlririoLib.ENUM.MESSAGEBOX_ICON.OK:
                    return m_brandFn.GetInfoIconOK_Img();
                case AlririoLib.ENUM.MESSAGEBOX_ICON.E:
                    return m_brandFn.GetInfoIconE_Img();
                case AlririoLib.ENUM.MESSAGEBOX_ICON.Ex:
                    return m_brandFn.GetInfoIconEx_Img();
                case AlririoLib.ENUM.MESSAGEBOX_ICON.I:
                    return m_brandFn.GetInfoIconI_Img();
                case AlririoLib.ENUM.MESSAGEBOX_ICON.H:
                    return m_brandFn.GetInfoIconH_Img();
                default:
                    return m_brandFn.GetInfoIconOK_Img();
            }
        }

        /// <summary>
        /// Covers closing by the title bar button or Cancel/No. Without an OK/Yes click the result
        /// is CANCEL for OK_Cancel and NO otherwise, including the OK-only set.
        /// </summary>
        private void eRYMessageBox_FormClosed(object sender, FormClosedEventArgs e)
        {
            if(!bOKYesClick)
            {
                if (m_MessageBoxBtn == MESSAGEBOX_BUTTON.OK_Cancel)
                {
                    this.dialogResult = MESSAGE_DIALOG_RESULT.CANCEL;
                }
                else
                {
                    this.dialogResult = MESSAGE_DIALOG_RESULT.NO;
				}
			}
            // The same instance may be shown again: a later close must not read this click.
            bOKYesClick = false;
		}

        /// <summary>
        /// Disposes the designer container, if any, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the controls at 96 DPI. Its AutoScaleMode of Dpi is overridden by the
        /// constructor afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Cancel_No = new System.Windows.Forms.Button();
            this.btn_OK_Yes = new System.Windows.Forms.Button();
            this.lbl_Message = new System.Windows.Forms.Label();
            this.messageBox_Icon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.messageBox_Icon)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Cancel_No
            // 
            this.btn_Cancel_No.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_Cancel_No.Location = new System.Drawing.Point(321, 122);
            this.btn_Cancel_No.Name = "btn_Cancel_No";
            this.btn_Cancel_No.Size = new System.Drawing.Size(112, 27);
            this.btn_Cancel_No.TabIndex = 0;
            this.btn_Cancel_No.Text = "Cancel";
            this.btn_Cancel_No.UseVisualStyleBackColor = true;
            this.btn_Cancel_No.Click += new System.EventHandler(this.btn_Cancel_No_Click);
            // 
            // btn_OK_Yes
            // 
            this.btn_OK_Yes.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn_OK_Yes.Location = new System.Drawing.Point(202, 122);
            this.btn_OK_Yes.Name = "btn_OK_Yes";
            this.btn_OK_Yes.Size = new System.Drawing.Size(112, 27);
            this.btn_OK_Yes.TabIndex = 1;
            this.btn_OK_Yes.Text = "OK";
            this.btn_OK_Yes.UseVisualStyleBackColor = true;
            this.btn_OK_Yes.Click += new System.EventHandler(this.btn_OK_Yes_Click);
            // 
            // lbl_Message
            // 
            this.lbl_Message.AllowDrop = true;
            this.lbl_Message.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lbl_Message.Location = new System.Drawing.Point(113, 10);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new System.Drawing.Size(310, 99);
            this.lbl_Message.TabIndex = 3;
            this.lbl_Message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // messageBox_Icon
            // 
            this.messageBox_Icon.Location = new System.Drawing.Point(23, 27);
            this.messageBox_Icon.Name = "messageBox_Icon";
            this.messageBox_Icon.Size = new System.Drawing.Size(73, 67);
            this.messageBox_Icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.messageBox_Icon.TabIndex = 2;
            this.messageBox_Icon.TabStop = false;
            // 
            // eRYMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(446, 158);
            this.Controls.Add(this.lbl_Message);
            this.Controls.Add(this.messageBox_Icon);
            this.Controls.Add(this.btn_OK_Yes);
            this.Controls.Add(this.btn_Cancel_No);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "eRYMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.eRYMessageBox_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.messageBox_Icon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
