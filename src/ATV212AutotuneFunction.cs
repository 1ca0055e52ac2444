/*
 * Runs the autotune command for an ATV212 drive. It refuses to start while the drive's F700 lock
 * value reads "1" or the motor-running attribute is true. Otherwise it reads the current F400
 * value, opens the selection panel preselected from it, and writes the chosen code back to F400.
 * The constructor must run first, because it registers the screens and resolves the lock attribute
 * and the F400 parameter that later steps read. Codes 1 to 5 need the safety screen's confirmation
 * before writing, while code 0 is written without it, and any exception along the way ends in an
 * error dialog showing its message.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using DD.FM;
using DD.FM.Architecture;
using DD.SysDev.Architecture;
using DD.SysDev.Device;
using GUILibraryInterfaces;
using ParametersManager.Valorizations.Parameters;
using ATV212DriveV1Services.Common;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;
using ATV212DriveV1Services.Command;
using ATV212ParameterManager;

namespace ATV212Autotune
{
    public class ATV212AutotuneFunction : FunctionService
    {
        public enum ModalResult
        {
            mrCancel,
            mrOk,
            mrHelp,
            mrNone,
            mrError,
            mrCancelConfirm,
        };

        /// <summary>
        /// Device given to the constructor; GetRootDevice starts its parent walk here, and the lock
        /// attribute and F400 parameter are resolved from it.
        /// </summary>
        private readonly IDeviceBrick deviceBrick;
        private readonly DeviceBrick rootDevice;
        
        /// <summary>
        /// Used only to read F400 before the panel opens; ExecuteFunction's finally block
        /// disconnects it when it holds a communication service.
        /// </summary>
        private TransfertTool transfertTool;       
        private ServiceTool serviceTool;
        
        private IAttribute connexionAttribute;     
        private IAttribute motorRunningAttribute;
        
        private BooleanAttribute parameterStopAttribute;
        private BooleanAttribute parameterFCSDone;
        
        private IATV212ParameterManagerPort ATV212ParamMng;
        private List<string> exclusionParamList;
        
        private readonly FunctionsManagerBrick functionManager;
        
        private StringAttribute warningLabelAttribute;
        private StringAttribute currentOperationLabelAttribute;
        private Int16Attribute progressBarValueAttribute;

        /// <summary>
        /// Resolved once at construction, but read on each execution, so the panel gets the flag's
        /// value at that moment.
        /// </summary>
        private IAttribute isCommandActive;
        private IAttribute F400Attrib;
        
        /// <summary>
        /// Value attribute of parameter F700 in the RAM configuration; a hex string of "1" blocks
        /// the function.
        /// </summary>
        private IAttribute lockAttrib;
        
        /// <summary>
        /// Parameter that receives the selected code; stays null when no parameter manager is
        /// available.
        /// </summary>
        private IParameter F400Parameter;
        private bool onlineStatus;

        /// <summary>
        /// Joins the function to the host's kernel and device and registers its screens.
        /// </summary>
        public ATV212AutotuneFunction(IKernel kernel, DeviceBrick deviceBrick)
            : base(kernel)
        {
            this.deviceBrick = deviceBrick;
            // The screen ids registered here are the ones the panel, safety and result dialogs are
            // later opened with.
            functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(Constants._FunctionManagerBrickPath);
            functionManager.RegisterScreen<ATV212AutotunePanel>(ATV212AutotunePanel.autotuneScreenId);
            functionManager.RegisterScreen<AutotuneSafetyWarning>("AutotuneSafetyScreenId");
            functionManager.RegisterScreen<ATV212AutotuneResult>(Constants._AutotuneResultId);
            isCommandActive = ((DeviceBrick)GetRootDevice()).ExtraDataParametersManager.GetAttribute(Constants.COMMAND_ISCONNECTED);
            transfertTool = new TransfertTool(deviceBrick);
            serviceTool = new ServiceTool(deviceBrick);
            // The device brick doubles as the parameter manager that InitializeExclusionList uses
            // to find F400, so this assignment must come before that call.
            ATV212ParamMng = deviceBrick;
            InitializeExclusionList();
        }

        protected override bool ExecuteFunction()
        {
            var executionSuccess = false;
            var dialogBoxResultAnswer = false;
            var autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOktun0;

            try
            {
                var writeConfirmed = false;
                   // The single | evaluates both checks even when the lock check is already true.
                   // While blocked, the dialog's answer is ignored and the method returns false.
                   if (CheckForDeviceLockStatus() | CheckForMotorRunningCondition())
                {
                    List<string> message = new List<string>();
                    message.Add(Properties.Resources.AUTHORIZED_OPERATION_TEXT);
                    
                   functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.error, MsgStyle.modal, MsgBt.OkCancel, Properties.Resources.AUTHORIZED_OPERATION_HEADER), message);   
                }
                else
                {
                    var commandActive = isCommandActive.AsBoolean();
                    // F400 values 1 to 5 map to the matching preselection; 0 or any other value
                    // leaves amrOktun0, which the panel shows as Disabled.
                    var autotuneResultParam = ReadParameterFromDevice();
                    if (autotuneResultParam.Equals((ushort)1))
                    {
                        autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOktun1;
                    }
                    else if (autotuneResultParam.Equals((ushort)2))
                    {
                        autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOktun2;
                    }
                    else if (autotuneResultParam.Equals((ushort)3))
                    {
                        autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOktun3;
                    }
                    else if (autotuneResultParam.Equals((ushort)4))
                    {
                        autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOkStatictun1;
                    }
                    else if (autotuneResultParam.Equals((ushort)5))
                    {
                        autotuneModalResult = ATV212AutotunePanel.AutotuneModalResult.amrOkStatictun2;
                    }
                     // The panel expects the preselection first and the command-active flag
                     // second.
                     autotuneModalResult = ATV212AutotunePanel.ShowModal(new object[] { autotuneModalResult, commandActive }, this.kernel);
                    // Only codes 0 to 5 go on; amrCancel, amrNone and amrError return false, and
                    // the finally block still runs.
                    if (autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOktun0 || autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOktun1 || autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOktun2 || autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOktun3 ||autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOkStatictun1 || autotuneModalResult == ATV212AutotunePanel.AutotuneModalResult.amrOkStatictun2)
                    {                       
                        dialogBoxResultAnswer = true;                       
                    }
                     if (dialogBoxResultAnswer)
                    {
                        // Any choice other than Disabled (0) must be confirmed on the safety
                        // screen; Disabled is written straight away.
                        if (!(autotuneModalResult.Equals(ATV212AutotunePanel.AutotuneModalResult.amrOktun0)))
                        {
                            writeConfirmed = ShowSafetyDialogBox(writeConfirmed);
                        }
                        else
                        {
                            writeConfirmed = true;
                        }
                        if (writeConfirmed)
                        {
                            // The enum ordinal is the value written: choosing Static tune 1 makes
                            // the panel return 4, cast to amrOkStatictun1, written to F400 as 4.
                            executionSuccess = ExecuteAutotune((int)autotuneModalResult);
                            SetMessage(executionSuccess);
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception exception)
            {
                // executionSuccess keeps whatever value it had when the exception was thrown.
                functionManager.DisplayMessageDialogBox(new MsgConf(MsgIco.error, MsgStyle.modal, MsgBt.OkCancel, Properties.Resources.MESSAGE_UNSUCCESSFUL), new List<string> { exception.Message });
            }
            finally
            {
                // Runs on every exit, including the early return and the blocked path, to close
                // the connection opened by ReadParameterFromDevice.
                if (transfertTool.CommunicationService != null)
                {
                    transfertTool.Disconnect();
                }
            }
            return executionSuccess;
        }
     
       

        private bool CheckForMotorRunningCondition()
        {
            var deviceBrick = (DeviceBrick)GetRootDevice();
            motorRunningAttribute = deviceBrick.ExtraDataParametersManager.GetAttribute(Constants.MOTOR_RUNNING_STATE);
            return (motorRunningAttribute != null && motorRunningAttribute.AsBoolean());
        }

        private bool CheckForDeviceLockStatus()
        {
            bool status = false;
            // A missing lock attribute counts as unlocked; only the exact hex string "1" locks.
            if (lockAttrib != null && lockAttrib.AsHexString().Equals("1"))
            {
                status = true;
            }
            return status;
        }

       private bool ShowSafetyDialogBox(bool result)
        {
            // The safety screen starts unconfirmed (false) and must return "1" in its first
            // element to confirm.
            object[] userInput = functionManager.DisplayComplexDialogBoxNoBorder("AutotuneSafetyScreenId", new object[] { false });
            
            // A null answer or any other value returns the caller's value unchanged, which is
            // false where ExecuteFunction calls it.
            if (userInput != null && userInput[0].ToString().Equals("1"))
                result = true;
            return result;
        }

        private bool ExecuteAutotune(int autoTuneValue)
        {
           return SendAutotuneOptionToDevice(autoTuneValue);
        }
         
        /// <summary>
        /// The result dialog's own answer is discarded.
        /// </summary>
        private void SetMessage(bool success)
        {
            string message;
            Image image;
            if (success)
            {
                message = Properties.Resources.MESSAGE_SUCCESSFUL;
                image = Properties.Resources.info;
            }
            else
            {
                message = Properties.Resources.MESSAGE_UNSUCCESSFUL;
                image = Properties.Resources.Warning;
            }
            ATV212AutotuneResult.ShowModal(kernel, new object[] { message, image });

        }

       /// <summary>
       /// Disconnect runs in finally, so the connection closes even if the write throws; the
       /// exception then reaches ExecuteFunction's catch.
       /// </summary>
       private bool SendAutotuneOptionToDevice(int autotuneValue)
        {       
            serviceTool.Connect();
            try
            {
                return serviceTool.WriteParameter(F400Parameter, (ushort)autotuneValue);
            }
            finally
            {
                serviceTool.Disconnect();
            }
        }        
        
      /// <summary>
      /// True only when the connection status attribute reads exactly "ONLINE", compared
      /// case-sensitively; the attribute is fetched again on each call.
      /// </summary>
      public bool GetConnectionStatus()
        {
            var deviceBrick = (DeviceBrick)GetRootDevice();
            connexionAttribute = deviceBrick.ExtraDataParametersManager.GetAttribute(Constants.PARAM_CONNECTION_STATUS);
            return connexionAttribute.AsString().Equals("ONLINE");
        }

        /// <summary>
        /// Climbs parent links to the top device; the self-parent check stops the loop at a device
        /// that is its own parent.
        /// </summary>
        private IDeviceBrick GetRootDevice()
        {
            IDeviceBrick device = deviceBrick;
            while ((device.ParentDevice != null) && (device.ParentDevice != device))
            {
                device = device.ParentDevice;
            }
            return device;
        }

        private void AfterAutotune()
        {
            currentOperationLabelAttribute.ChangeFromString(this, string.Empty);
            warningLabelAttribute.ChangeFromString(this, string.Empty);
        }

        private bool IsOnlineMode()
        {
            return deviceBrick.ProtocolsManager.GetWorkingPhysicalProtocol() == Constants.MODBUS_ID;
        }
         
        /// <summary>
        /// The communication service is obtained before reading; forReturn starts at 0 and receives
        /// the F400 value by reference.
        /// </summary>
        private ushort ReadParameterFromDevice()
        {
           ushort forReturn = 0;           
            transfertTool.GetCommunicationServiceInstance();
            transfertTool.ReadParameter("F400", ref forReturn);
            return forReturn;
        }

        private void EndNotifications()
        {
            progressBarValueAttribute.ChangeFromString(this, "0");
        }
  
        /// <summary>
        /// With no device, nothing is resolved, so the lock check passes as unlocked and
        /// F400Parameter stays null.
        /// </summary>
        private void InitializeExclusionList()
        {
            if (exclusionParamList == null)
            {
                exclusionParamList = new List<string>();
            }
            if (deviceBrick != null)
            {
                F400Attrib = deviceBrick.ParametersManager.GetModel("DeviceParameters").GetConfiguration("DeviceIdentificationData").GetAttribute("FactoryValue1");
                lockAttrib = deviceBrick.ParametersManager.GetModel("DeviceParameters").GetConfiguration("RAM").GetParameter("F700").GetAttribute("Value");

                if (this.ATV212ParamMng != null)
                {
                    this.F400Parameter =((IParameter)this.ATV212ParamMng.GetElementByMnemo("F400"));
                }
            }
        }
    }
}
