/*
 * Defines a danger-level safety popup for the autotune and a class of string constants naming the
 * function, its service and the parameter paths it reads or writes. The popup sets its three
 * safety statements from resources in its constructor and sets them again when the UI culture
 * changes, so any new statement must be added in both places.
 */
using System;
using System.Collections.Generic;
using System.Resources;

using DD.FM.Architecture;

using GUIDeviceLibrary.SafetyPopup;

using System.Collections;             //To Read Operation Mode List
using System.Drawing;                 //For Sizing the window
using System.Windows.Forms;           //For Using any dialog box
using System.Globalization;



namespace ATV212Autotune
{
    /// <summary>
    /// Danger dialog shown before the autotune is performed.
    /// </summary>
    public class AutotuneSafetyWarning : GenericSafetyDialogBox
    {
        /// <summary>
        /// The base receives the danger type, the main message resource and no popup buttons; the
        /// title is blanked and the title bar hidden afterwards.
        /// </summary>
        public AutotuneSafetyWarning()
            : base(SafetyParams.eSafetyType.DANGER, Properties.Resources.MESSAGE_DANGER, SafetyParams.ePopupButtonType.NONE)
        {
            // Sets up bindings and size before the statement properties are assigned.
            InitializeComponent();
            this.Title = " ";
            base.StatementOfHazard = Properties.Resources.Message_DangerDialogHeader;
            base.StatementOfAvoidance = Properties.Resources.Message_DangerDialogBody;
            base.StatementOfConsequence = Properties.Resources.Message_DangerDialogFailure;
            base.ShowTitleBar = false;
        }

        /// <summary>
        /// newCulture is not read; the same three resource strings are fetched again so they follow
        /// the resource lookup's current culture, while the title and title bar stay as set in the
        /// constructor.
        /// </summary>
        public override void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
            base.StatementOfHazard = Properties.Resources.Message_DangerDialogHeader;
            base.StatementOfAvoidance = Properties.Resources.Message_DangerDialogBody;
            base.StatementOfConsequence = Properties.Resources.Message_DangerDialogFailure;
        }

        #region Code added for autotune safety
        /// <summary>
        /// Gives the popup control and dialog empty attribute bindings with Operation None, and
        /// fixes the popup control at 409 by 234. ResumeLayout(false) skips an immediate layout
        /// pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.safetyPopupControl.PSBackColor.AttributeName = "";
            this.safetyPopupControl.PSBackColor.AttributeType = "";
            this.safetyPopupControl.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.safetyPopupControl.PSVisible.AttributeName = "";
            this.safetyPopupControl.PSVisible.AttributeType = "";
            this.safetyPopupControl.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.safetyPopupControl.PSWidgetIdentifer.AttributeName = "";
            this.safetyPopupControl.PSWidgetIdentifer.AttributeType = "";
            this.safetyPopupControl.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.safetyPopupControl.Size = new System.Drawing.Size(409, 234);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "AutotuneSafetyWarning";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.ResumeLayout(false);
        }
        #endregion
    }

    public class Constants
    {

        internal const string _FunctionModelId = "ATV212Autotune";

        internal const string _ServiceId = "ATV212Autotune";

        internal const string _AutotuneResultId = "AutotuneResultId";

        // Path to reach the Parameter your Functional Manager is linked to
        internal const string _FunctionManagerBrickPath = "ATV212#FunctionModule#FunctionModule.DD.UserFunctions";

        internal const string PARAM_CONNECTION_STATUS = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";

        // Command to disconnect
        internal const string COMMAND_PANELDEACTIVE = "MDL#Environment|CFG#ATVCommandState|PRM#Command_Disconnect|ATB#command.state";

        // To check current connection value true/false
        internal const string COMMAND_ISCONNECTED = "MDL#Environment|CFG#ATVCommandState|PRM#State_IsConnected|ATB#command.state";

        //Paramters to set warrning lable
        internal const string WARNINGLABEL_PATH = "MDL#Environment|CFG#DTMStatusBar|PRM#WarningMessage_Area|ATB#label.Text";

        //Paramters to set current operation in warning lable
        internal const string CURRENTOPERATION_LABEL = "MDL#Environment|CFG#DTMStatusBar|PRM#CurrentOperation_Area|ATB#label.Text";

        //Paramters to set current Progress value
        internal const string PROGRESSBARVALUE_PATH = "MDL#Environment|CFG#DTMStatusBar|PRM#ProgressAction_Area|ATB#progressBar.Value";

        /// <summary>
        /// FCSState addresses suspendDuringFCS, and FCSDone addresses FCSInProgress.
        /// </summary>
        internal const string FCSState = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#FCSStates|PRM#suspendDuringFCS|ATB#value";
        internal const string FCSDone = "MDL#Environment|CFG#States|CFG#AdditionnalStates|CFG#FCSStates|PRM#FCSInProgress|ATB#value";
        internal const string MOTOR_RUNNING_STATE = "MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MotorRunning|ATB#value";

        internal const string MODBUS_ID = "59629a40-285f-11db-a98b-0800200c9a66";
    }
}
