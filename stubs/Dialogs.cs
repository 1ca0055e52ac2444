// Stand-in for the host framework's dialog boxes: the standard dialog with its OK/Cancel bar and the safety popup.
using System.Drawing;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.DialogBox;

namespace GUILibraryInterfaces.Common
{
    public class PropertyModel
    {
        public enum OperationValue
        {
            None,
        }

        public string AttributeName { get; set; }
        public string AttributeType { get; set; }
        public OperationValue Operation { get; set; }
    }
}

namespace GUILibraryInterfaces.DialogBox
{
    public enum DialogBoxStyle
    {
        Ok,
        OkCancel,
    }

    public class CommandBar : FlowLayoutPanel
    {
        public Button buttonOK = new Button { Name = "buttonOK", Text = "OK" };
        public Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public CommandBar()
        {
            Dock = DockStyle.Bottom;
            Height = 35;
            FlowDirection = FlowDirection.RightToLeft;
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
        }
    }

    /// <summary>
    /// OK runs ValidateDialog and closes when it agrees; Cancel or closing runs CancelOrCloseDialog.
    /// </summary>
    public class PSDialogBoxStandard : Form
    {
        protected internal IKernel kernel;
        private DialogBoxStyle dialogBoxStyle;

        public PSDialogBoxStandard()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            Result = new object[1];
            PSBackColor = new PropertyModel();
            PSVisible = new PropertyModel();
            PSWidgetIdentifer = new PropertyModel();
            CommandBar = new CommandBar();
            CommandBar.buttonOK.Click += delegate
            {
                if (ValidateDialog())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            CancelButton = CommandBar.buttonCancel;
            Controls.Add(CommandBar);
        }

        public object[] Result { get; private set; }
        public CommandBar CommandBar { get; private set; }
        public PropertyModel PSBackColor { get; private set; }
        public PropertyModel PSVisible { get; private set; }
        public PropertyModel PSWidgetIdentifer { get; private set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool CanBeClosed
        {
            get { return ControlBox; }
            set { ControlBox = value; }
        }

        public DialogBoxStyle DialogBoxStyle
        {
            get { return dialogBoxStyle; }
            set
            {
                dialogBoxStyle = value;
                CommandBar.buttonCancel.Visible = value == DialogBoxStyle.OkCancel;
            }
        }

        public virtual void SetUserData(params object[] userData)
        {
        }

        protected virtual bool ValidateDialog()
        {
            return true;
        }

        protected virtual void CancelOrCloseDialog()
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
            {
                CancelOrCloseDialog();
            }
            base.OnFormClosing(e);
        }
    }
}

namespace GUIDeviceLibrary.SafetyPopup
{
    public class SafetyParams
    {
        public enum eSafetyType
        {
            DANGER,
        }

        public enum ePopupButtonType
        {
            NONE,
        }
    }

    public class SafetyPopupControl : FlowLayoutPanel
    {
        public SafetyPopupControl()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            Size = new Size(409, 234);
            PSBackColor = new PropertyModel();
            PSVisible = new PropertyModel();
            PSWidgetIdentifer = new PropertyModel();
        }

        public PropertyModel PSBackColor { get; private set; }
        public PropertyModel PSVisible { get; private set; }
        public PropertyModel PSWidgetIdentifer { get; private set; }
    }

    /// <summary>
    /// Shows the header of its safety type in red above the three statements. A popup without
    /// buttons of its own is answered with the dialog's OK (accepted, 1) or Cancel (0).
    /// </summary>
    public class GenericSafetyDialogBox : PSDialogBoxStandard
    {
        protected SafetyPopupControl safetyPopupControl = new SafetyPopupControl();
        private readonly Label hazard = Statement("hazard");
        private readonly Label avoidance = Statement("avoidance");
        private readonly Label consequence = Statement("consequence");

        public GenericSafetyDialogBox(SafetyParams.eSafetyType type, string header, SafetyParams.ePopupButtonType buttons)
        {
            Label headerLabel = Statement("header");
            headerLabel.Text = header;
            headerLabel.BackColor = Color.Red;
            headerLabel.ForeColor = Color.White;
            headerLabel.Font = new Font(Font, FontStyle.Bold);
            safetyPopupControl.Controls.AddRange(new Control[] { headerLabel, hazard, avoidance, consequence });
            Controls.Add(safetyPopupControl);
            ClientSize = new Size(409, 270);
            DialogBoxStyle = DialogBoxStyle.OkCancel;
        }

        public string StatementOfHazard
        {
            get { return hazard.Text; }
            set { hazard.Text = value; }
        }

        public string StatementOfAvoidance
        {
            get { return avoidance.Text; }
            set { avoidance.Text = value; }
        }

        public string StatementOfConsequence
        {
            get { return consequence.Text; }
            set { consequence.Text = value; }
        }

        public bool ShowTitleBar
        {
            get { return FormBorderStyle != FormBorderStyle.None; }
            set { FormBorderStyle = value ? FormBorderStyle.FixedDialog : FormBorderStyle.None; }
        }

        public virtual void ChangeUICulture(System.Globalization.CultureInfo newCulture)
        {
        }

        protected override bool ValidateDialog()
        {
            Result[0] = 1;
            return true;
        }

        protected override void CancelOrCloseDialog()
        {
            Result[0] = 0;
        }

        private static Label Statement(string name)
        {
            return new Label { Name = name, AutoSize = true, MinimumSize = new Size(400, 0), MaximumSize = new Size(400, 0), Padding = new Padding(4) };
        }
    }
}
