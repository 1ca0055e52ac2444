/*
 * Result dialog shown after an autotune write. ShowModal opens it by the registered result id,
 * SetUserData fills the message label and picture, and OK, Cancel and Close all store 1, the
 * ordinal of Ok, as the answer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GUILibraryInterfaces.DialogBox;
using ArchitectureLayer.Architecture;
using DD.FM.Architecture;
 
namespace ATV212Autotune
{
    public class ATV212AutotuneResult : PSDialogBoxStandard
    {

        public enum AutotuneModalResult
        {
            Cancel,
            Ok,
            None,
            Error,
        }

        private IContainer components;
        private PictureBox pbAutotuneStatusImage;
        private Label lblMessage;

        public ATV212AutotuneResult()
        {
            InitializeComponent();
            Title = Properties.Resources.TITLE_AUTOTUNE;
        }

        /// <summary>
        /// Returns None when the function manager is missing or gives no result.
        /// </summary>
        public static AutotuneModalResult ShowModal(IKernel kernel, object[] userData)
        {
            AutotuneModalResult ret = AutotuneModalResult.None;
            FunctionsManagerBrick funManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(Constants._FunctionManagerBrickPath);
            if (funManager != null)
            {
                object[] result = funManager.DisplayComplexDialogBox(Constants._AutotuneResultId, userData);
                if ((result != null) && (result.Length > 0))
                {
                    ret = (AutotuneModalResult)(result[0]);

                }
            }
            return ret;
        }

   
     

        /// <summary>
        /// Expects a message string first and an Image second; when the first item is not a string,
        /// the designer's text and info image stay shown.
        /// </summary>
        public override void SetUserData(params object[] userData)
        {
            base.SetUserData(userData);

            if ((userData != null) && (userData.Length > 0))
            {
                if (userData[0] is String)
                {
                    lblMessage.Text = userData[0]  as string;
                    pbAutotuneStatusImage.Image = userData[1] as Image;
                  
                }
                 

            }
        }

        protected override bool ValidateDialog()
        {
             
            ((object[])(Result))[0] = 1;
            return true;

        }

        /// <summary>
        /// Closing also reports Ok, so callers cannot tell a dismissal from a confirmation.
        /// </summary>
        protected override void CancelOrCloseDialog()
        {
          
            ((object[])(Result))[0] = 1;
        }



        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATV212AutotuneResult));
            this.pbAutotuneStatusImage = new System.Windows.Forms.PictureBox();
            this.lblMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbAutotuneStatusImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pbAutotuneStatusImage
            // 
            this.pbAutotuneStatusImage.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pbAutotuneStatusImage, "pbAutotuneStatusImage");
            this.pbAutotuneStatusImage.ErrorImage = null;
            this.pbAutotuneStatusImage.Image =  ATV212Autotune.Properties.Resources.info;
            this.pbAutotuneStatusImage.InitialImage = null;
            this.pbAutotuneStatusImage.Name = "pbAutotuneStatusImage";
            this.pbAutotuneStatusImage.TabStop = false;
            // 
            // lblMessage
            // 
            resources.ApplyResources(this.lblMessage, "lblMessage");
            this.lblMessage.Name = "lblMessage";
            // 
            // ATV212AutotuneResult
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.pbAutotuneStatusImage);
            this.DialogBoxStyle = GUILibraryInterfaces.DialogBox.DialogBoxStyle.Ok;
            this.Name = "ATV212AutotuneResult";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Controls.SetChildIndex(this.pbAutotuneStatusImage, 0);
            this.Controls.SetChildIndex(this.lblMessage, 0);
            ((System.ComponentModel.ISupportInitialize)(this.pbAutotuneStatusImage)).EndInit();
            this.ResumeLayout(false);

        }

       
    }

}
