// Stand-in for the host framework's function manager: it runs functions and shows their screens and messages.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using GUILibraryInterfaces;
using GUILibraryInterfaces.DialogBox;

namespace DD.FM
{
    public abstract class FunctionService
    {
        protected IKernel kernel;

        protected FunctionService(IKernel kernel)
        {
            this.kernel = kernel;
        }

        /// <summary>
        /// The call by which the host runs the function.
        /// </summary>
        public bool Execute()
        {
            return ExecuteFunction();
        }

        protected abstract bool ExecuteFunction();
    }
}

namespace DD.FM.Architecture
{
    public class FunctionsManagerBrick
    {
        private readonly IKernel kernel;
        private readonly Dictionary<string, Func<PSDialogBoxStandard>> screens = new Dictionary<string, Func<PSDialogBoxStandard>>();

        public FunctionsManagerBrick(IKernel kernel)
        {
            this.kernel = kernel;
        }

        public void RegisterScreen<T>(string screenId) where T : PSDialogBoxStandard, new()
        {
            screens[screenId] = () => new T();
        }

        public void DisplayMessageDialogBox(MsgConf configuration, List<string> lines)
        {
            MessageBox.Show(string.Join(Environment.NewLine, lines), configuration.Title, (MessageBoxButtons)configuration.Buttons, (MessageBoxIcon)configuration.Icon);
        }

        public object[] DisplayComplexDialogBox(string screenId, object[] userData)
        {
            return Display(screenId, userData, true);
        }

        public object[] DisplayComplexDialogBoxNoBorder(string screenId, object[] userData)
        {
            return Display(screenId, userData, false);
        }

        /// <summary>
        /// Shows the screen registered under the id as a modal window and returns its Result.
        /// </summary>
        private object[] Display(string screenId, object[] userData, bool border)
        {
            using (PSDialogBoxStandard screen = screens[screenId]())
            {
                screen.kernel = kernel;
                if (!border)
                {
                    screen.FormBorderStyle = FormBorderStyle.None;
                }
                screen.SetUserData(userData);
                screen.ShowDialog();
                return screen.Result;
            }
        }
    }
}

namespace GUILibraryInterfaces
{
    public enum MsgIco
    {
        error = MessageBoxIcon.Error,
    }

    public enum MsgStyle
    {
        modal,
    }

    public enum MsgBt
    {
        OkCancel = MessageBoxButtons.OKCancel,
    }

    public class MsgConf
    {
        public MsgConf(MsgIco icon, MsgStyle style, MsgBt buttons, string title)
        {
            Icon = icon;
            Style = style;
            Buttons = buttons;
            Title = title;
        }

        public MsgIco Icon { get; private set; }
        public MsgStyle Style { get; private set; }
        public MsgBt Buttons { get; private set; }
        public string Title { get; private set; }
    }
}
