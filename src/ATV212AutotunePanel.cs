/*
 * Autotune selection dialog. ShowModal opens it through the function manager, SetUserData
 * preselects a radio button from the drive's current code and enables or disables the tuning
 * options, and ValidateDialog or CancelOrCloseDialog stores a numeric code in Result[0] that
 * ShowModal casts back to AutotuneModalResult. The codes 0 to 5 stored on OK and 6 stored on
 * cancel equal the ordinals of amrOktun0 through amrOkStatictun2 and amrCancel, so the enum order
 * and these values must stay in step. A firmware version other than "V5.4IEXX" hides three of the
 * options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using ArchitectureLayer.Architecture;
using DD.FM.Architecture;
using ParametersManager.Architecture;

namespace ATV212Autotune
{
    public class ATV212AutotunePanel : PSDialogBoxStandard
    {
        private enum ModalCommandPanel
        {
            mrIsActive,
            mrIsInactive,
        };

        /// <summary>
        /// Member order matters: each ordinal is the code ValidateDialog stores and the value the
        /// caller writes to the drive.
        /// </summary>
        public enum AutotuneModalResult
        {
            amrOktun0,
            amrOktun1,
            amrOktun2,
            amrOktun3,
            amrOkStatictun1,
            amrOkStatictun2,
            amrCancel,
            amrNone,
            amrError,
        };
        
        bool isConnected;
        bool onlineYes;


        public const string autotuneScreenId = "AutotunePanelId";
        private const string cFunctionManagerBrickPath = "{0}#FunctionModule#FunctionModule.DD.UserFunctions";

        public ATV212AutotunePanel()
        {
            InitializeComponent();
            Title = Properties.Resources.TITLE_AUTOTUNE;
            radioDisabled.Checked = true;
            labelAction.Visible = false;
        }

        /// <summary>
        /// Returns amrNone when the function manager is missing or gives no result, and amrError
        /// when any step throws, including a result that cannot be cast to the enum.
        /// </summary>
        public static AutotuneModalResult ShowModal(object[] userData, IKernel kernel)
        {
            AutotuneModalResult ret = AutotuneModalResult.amrNone;
            try
            {
                FunctionsManagerBrick funManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(string.Format(cFunctionManagerBrickPath, kernel.DomainId));
                if (funManager != null)
                {
                    object[] result = funManager.DisplayComplexDialogBoxNoBorder(autotuneScreenId, userData);
                    if ((result != null) && (result.Length > 0))
                    {
                        ret = (AutotuneModalResult)(result[0]);
                    }
                }
            }
            catch
            {
                ret = AutotuneModalResult.amrError;
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty string when the kernel, the parameter brick or the version attribute is
        /// missing.
        /// </summary>
        private string GetFirmwareVersion()
        {
            if (kernel != null)
            {
                const string lATV212Path = "ATV212#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel";
                ParametersManagerBrick pmb = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(lATV212Path);
                if (pmb != null)
                {
                    var fwAttribute = pmb.GetModel("Topology").GetConfiguration("System_Temp").GetSubConfiguration("Drive_Temp").GetParameter("Drive_Identification").GetAttribute("Drive_Firmware Version");
                    if(fwAttribute != null)
                    {
                        return fwAttribute.AsString();
                    }
                }
            }
            return string.Empty;
        }
        public void HideControls()
        {
            radioTuneDynamic2.Visible = false;
            radioTuneStatic1.Visible = false;
            radioTuneStatic2.Visible = false;
        }
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);
            Cursor = Cursors.Default;
            string firmwareVersion = GetFirmwareVersion();
            // An empty version keeps every option; any version other than "V5.4IEXX" hides the
            // three extra options and relabels the complete option.
            if(!string.IsNullOrEmpty(firmwareVersion) && firmwareVersion != "V5.4IEXX")
            {
                HideControls();
                radioComplete.Text = Properties.Resources.TEXT_COMPLETE_TUNE;
            }
            // Disabled is checked first, so amrOktun0 or any value not matched below leaves it
            // selected; a second item holding the command-active flag is expected.
            if ((userData != null) && (userData.Length > 0) && (userData[0] is AutotuneModalResult))
            {
                AutotuneModalResult autotuneResult = (AutotuneModalResult)userData[0];
                radioDisabled.Checked = true;
                switch (autotuneResult)
                {
                    case AutotuneModalResult.amrOktun1:
                        radioInitialize.Checked = true;
                        break;
                    case AutotuneModalResult.amrOktun2:
                        radioComplete.Checked = true;
                        break;
                    case AutotuneModalResult.amrOktun3:
                        radioTuneDynamic2.Checked = true;
                        break;
                    case AutotuneModalResult.amrOkStatictun1:
                        radioTuneStatic1.Checked = true;
                        break;
                    case AutotuneModalResult.amrOkStatictun2:
                        radioTuneStatic2.Checked = true;
                        break;
                    default:
                        break;
                }
                // With the command inactive, every tuning option is disabled, and OK is disabled
                // too when Disabled is selected; clicking Disabled runs its handler, which
                // re-enables OK.
                if (((bool)userData[1]))
                {
                    radioInitialize.Enabled = true;
                    radioComplete.Enabled = true;
                    radioTuneDynamic2.Enabled = true;
                    radioTuneStatic1.Enabled = true;
                    radioTuneStatic2.Enabled = true;
                }
                else
                {
                    radioComplete.Enabled = false;
                    radioInitialize.Enabled = false;
                    radioTuneDynamic2.Enabled = false;
                    radioTuneStatic1.Enabled = false;
                    radioTuneStatic2.Enabled = false;
                    if (radioDisabled.Checked)
                    {
                        CommandBar.buttonOK.Enabled = false;
                    }
                }
            }
        }
       
        /// <summary>
        /// Code 0 is set first so Result[0] always holds a value; for example, Static tune 2
        /// checked gives 5, read back as amrOkStatictun2.
        /// </summary>
        protected override bool ValidateDialog()
        {
             ((object[])(Result))[0] = 0;
            if (radioDisabled.Checked)
            {
                ((object[])(Result))[0] = 0; 
            }
            else if (radioInitialize.Checked)
            {
                ((object[])(Result))[0] = 1;
            }
            else if (radioComplete.Checked)
            {
                ((object[])(Result))[0] = 2;
            }
            else if (radioTuneDynamic2.Checked)
            {
                ((object[])(Result))[0] = 3;
            }
            else if (radioTuneStatic1.Checked)
            {
                ((object[])(Result))[0] = 4;
            }
            else if (radioTuneStatic2.Checked)
            {
                ((object[])(Result))[0] = 5;
            }
            return true;
        }

        /// <summary>
        /// 6 is the ordinal of amrCancel, so the caller ends without writing.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
            ((object[])(Result))[0] = 6;
        }

        /// <summary>
        /// Shows this option's explanation in the red action label.
        /// </summary>
        private void radioInitialize_Click(object sender, EventArgs e)
        {
            labelAction.Text = Properties.Resources.TEXT_FOR_RADIO_INITIALIZE;
            labelAction.Visible = true;
        }

        private void radioComplete_Click(object sender, EventArgs e)
        {
            labelAction.Text = Properties.Resources.TEXT_FOR_RADIO_COMPLETE;
            labelAction.Visible = true;
        }

        /// <summary>
        /// Re-enables OK, which SetUserData may have disabled, and hides the action label.
        /// </summary>
        private void radioDisabled_Click(object sender, EventArgs e)
        {
            CommandBar.buttonOK.Enabled = true;
            labelAction.Text = "";
            labelAction.Visible = false;
        }

        /// <summary>
        /// Shared by the dynamic 2 option and both static options, as wired in InitializeComponent;
        /// these show no explanation.
        /// </summary>
        private void radioTuneDynamic2_Click(object sender, EventArgs e)
        {
            labelAction.Text = "";
            labelAction.Visible = false;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// All six radio buttons sit in groupBoxAutotune, so checking one unchecks the others; the
        /// dialog is also marked as not closable here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATV212AutotunePanel));
            this.groupBoxAutotune = new System.Windows.Forms.GroupBox();
            this.radioTuneStatic1 = new System.Windows.Forms.RadioButton();
            this.radioTuneDynamic2 = new System.Windows.Forms.RadioButton();
            this.radioComplete = new System.Windows.Forms.RadioButton();
            this.radioInitialize = new System.Windows.Forms.RadioButton();
            this.radioDisabled = new System.Windows.Forms.RadioButton();
            this.labelAction = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.informationAutoTune = new System.Windows.Forms.ErrorProvider(this.components);
            this.lblWarning = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblLossOfControl = new System.Windows.Forms.Label();
            this.lblWarningMess1 = new System.Windows.Forms.Label();
            this.lblFailure = new System.Windows.Forms.Label();
            this.radioTuneStatic2 = new System.Windows.Forms.RadioButton();
            this.groupBoxAutotune.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.informationAutoTune)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxAutotune
            // 
            this.groupBoxAutotune.Controls.Add(this.radioTuneStatic2);
            this.groupBoxAutotune.Controls.Add(this.radioTuneStatic1);
            this.groupBoxAutotune.Controls.Add(this.radioTuneDynamic2);
            this.groupBoxAutotune.Controls.Add(this.radioComplete);
            this.groupBoxAutotune.Controls.Add(this.radioInitialize);
            this.groupBoxAutotune.Controls.Add(this.radioDisabled);
            resources.ApplyResources(this.groupBoxAutotune, "groupBoxAutotune");
            this.groupBoxAutotune.Name = "groupBoxAutotune";
            this.groupBoxAutotune.TabStop = false;
            // 
            // radioTuneStatic1
            // 
            resources.ApplyResources(this.radioTuneStatic1, "radioTuneStatic1");
            this.radioTuneStatic1.Name = "radioTuneStatic1";
            this.radioTuneStatic1.TabStop = true;
            this.radioTuneStatic1.UseVisualStyleBackColor = true;
            this.radioTuneStatic1.Click += new System.EventHandler(this.radioTuneDynamic2_Click);
            // 
            // radioTuneDynamic2
            // 
            resources.ApplyResources(this.radioTuneDynamic2, "radioTuneDynamic2");
            this.radioTuneDynamic2.Name = "radioTuneDynamic2";
            this.radioTuneDynamic2.TabStop = true;
            this.radioTuneDynamic2.UseVisualStyleBackColor = true;
            this.radioTuneDynamic2.Click += new System.EventHandler(this.radioTuneDynamic2_Click);
            // 
            // radioComplete
            // 
            resources.ApplyResources(this.radioComplete, "radioComplete");
            this.radioComplete.Name = "radioComplete";
            this.radioComplete.TabStop = true;
            this.radioComplete.UseVisualStyleBackColor = true;
            this.radioComplete.Click += new System.EventHandler(this.radioComplete_Click);
            // 
            // radioInitialize
            // 
            resources.ApplyResources(this.radioInitialize, "radioInitialize");
            this.radioInitialize.Name = "radioInitialize";
            this.radioInitialize.TabStop = true;
            this.radioInitialize.UseVisualStyleBackColor = true;
            this.radioInitialize.Click += new System.EventHandler(this.radioInitialize_Click);
            // 
            // radioDisabled
            // 
            resources.ApplyResources(this.radioDisabled, "radioDisabled");
            this.radioDisabled.Name = "radioDisabled";
            this.radioDisabled.TabStop = true;
            this.radioDisabled.UseVisualStyleBackColor = true;
            this.radioDisabled.Click += new System.EventHandler(this.radioDisabled_Click);
            // 
            // labelAction
            // 
            this.labelAction.AllowDrop = true;
            resources.ApplyResources(this.labelAction, "labelAction");
            this.labelAction.ForeColor = System.Drawing.Color.Red;
            this.labelAction.Name = "labelAction";
            this.labelAction.UseCompatibleTextRendering = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // informationAutoTune
            // 
            this.informationAutoTune.ContainerControl = this;
            resources.ApplyResources(this.informationAutoTune, "informationAutoTune");
            // 
            // lblWarning
            // 
            this.lblWarning.BackColor = System.Drawing.Color.Orange;
            resources.ApplyResources(this.lblWarning, "lblWarning");
            this.informationAutoTune.SetIconAlignment(this.lblWarning, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("lblWarning.IconAlignment"))));
            this.lblWarning.Name = "lblWarning";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.lblLossOfControl);
            this.panel1.Controls.Add(this.lblWarningMess1);
            this.panel1.Controls.Add(this.lblFailure);
            this.panel1.Controls.Add(this.lblWarning);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblLossOfControl
            // 
            resources.ApplyResources(this.lblLossOfControl, "lblLossOfControl");
            this.lblLossOfControl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lblLossOfControl.Name = "lblLossOfControl";
            // 
            // lblWarningMess1
            // 
            this.lblWarningMess1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblWarningMess1, "lblWarningMess1");
            this.lblWarningMess1.Name = "lblWarningMess1";
            // 
            // lblFailure
            // 
            resources.ApplyResources(this.lblFailure, "lblFailure");
            this.lblFailure.Name = "lblFailure";
            // 
            // radioTuneStatic2
            // 
            resources.ApplyResources(this.radioTuneStatic2, "radioTuneStatic2");
            this.radioTuneStatic2.Name = "radioTuneStatic2";
            this.radioTuneStatic2.TabStop = true;
            this.radioTuneStatic2.UseVisualStyleBackColor = true;
            this.radioTuneStatic2.Click += new System.EventHandler(this.radioTuneDynamic2_Click);
            // 
            // ATV212AutotunePanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CanBeClosed = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelAction);
            this.Controls.Add(this.groupBoxAutotune);
            this.DialogBoxStyle = GUILibraryInterfaces.DialogBox.DialogBoxStyle.OkCancel;
            this.Name = "ATV212AutotunePanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Controls.SetChildIndex(this.groupBoxAutotune, 0);
            this.Controls.SetChildIndex(this.labelAction, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.groupBoxAutotune.ResumeLayout(false);
            this.groupBoxAutotune.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.informationAutoTune)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #region Fields...
        private IContainer components;
        private GroupBox groupBoxAutotune;
        private RadioButton radioComplete;
        private RadioButton radioInitialize;
        private RadioButton radioDisabled;
        private Label labelAction;
        private Label label1;
        private ErrorProvider informationAutoTune;
        private Panel panel1;
        private Label lblWarning;
        private Label lblWarningMess1;
        private Label lblLossOfControl;
        private Label lblFailure;
        private RadioButton radioTuneStatic1;
        private RadioButton radioTuneDynamic2;
        private RadioButton radioTuneStatic2;
        #endregion
    }
}
