using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using ATV212Autotune;
using DD.FM.Architecture;
using DD.SysDev.Device;

namespace ATV212Autotune.Tests
{
    /// <summary>
    /// Joins the plug-in to the stand-in host as the example does, with the shipped drive, and
    /// answers the windows it shows.
    /// </summary>
    internal class Host
    {
        public const string F400 = "MDL#DeviceParameters|CFG#RAM|PRM#F400|ATB#Value";
        public readonly DeviceBrick Device = new DeviceBrick(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drive.txt"));
        public readonly Kernel Kernel = new Kernel("ATV212");
        public readonly FunctionsManagerBrick FunctionManager;
        public readonly ATV212AutotuneFunction Function;

        public Host()
        {
            FunctionManager = new FunctionsManagerBrick(Kernel);
            Kernel.ElementsProvider.Add("ATV212#FunctionModule#FunctionModule.DD.UserFunctions", FunctionManager);
            Kernel.ElementsProvider.Add("ATV212#SystemDeviceModule#SystemDeviceModule.CD.ParameterModel", Device.ParametersManager);
            Function = new ATV212AutotuneFunction(Kernel, Device);
        }

        public string this[string path]
        {
            get { return Device.ParametersManager.GetAttribute(path).AsString(); }
            set { Device.ParametersManager.GetAttribute(path).ChangeFromString(this, value); }
        }

        /// <summary>
        /// Runs show, handing each window that opens to the next answer; a window left without
        /// an answer is closed. Returns the names of the windows that opened.
        /// </summary>
        public static List<string> Answer(Action show, params Action<Form>[] answers)
        {
            List<string> shown = new List<string>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            Form last = null;
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                    if (form != null && form != last)
                    {
                        last = form;
                        shown.Add(form.Name);
                        (queue.Count > 0 ? queue.Dequeue() : f => f.Close())(form);
                    }
                };
                timer.Start();
                show();
            }
            return shown;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The texts of the window and of every control in it.
        /// </summary>
        public static string[] Texts(Control control)
        {
            return new[] { control.Text }.Concat(control.Controls.Cast<Control>().SelectMany(Texts)).ToArray();
        }

        /// <summary>
        /// Clicks the named buttons and radio buttons of the window in turn.
        /// </summary>
        public static Action<Form> Click(params string[] names)
        {
            return form => Array.ForEach(names, name =>
            {
                RadioButton radio = Find<Control>(form, name) as RadioButton;
                if (radio != null)
                {
                    radio.PerformClick();
                }
                else
                {
                    Find<Button>(form, name).PerformClick();
                }
            });
        }
    }
}
