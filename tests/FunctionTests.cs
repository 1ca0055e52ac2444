/*
 * Runs the whole autotune function against the drive loaded from drive.txt and answers, in order,
 * each window it opens: the mode panel, the DANGER screen and the outcome dialog. Most tests first
 * change a drive attribute through the Host indexer to steer the run into a case: locked, motor
 * running, unreadable F400 or offline. Each then checks the names of the windows that opened, the
 * message or title shown, F400 afterwards and the value Execute returned. F400 reads "2" whenever
 * nothing is written.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace ATV212Autotune.Tests
{
    public class FunctionTests
    {
        private const string ConnexionStatus = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#ConnexionStatus|ATB#value";
        /// <summary>
        /// These are the Form.Name values that Host.Answer records. The tests compare the sequence
        /// of opened windows against them.
        /// </summary>
        private const string Panel = "ATV212AutotunePanel", Danger = "AutotuneSafetyWarning", Outcome = "ATV212AutotuneResult";
        private readonly Host host = new Host();
        /// <summary>
        /// Set by the answer lambdas, which run inside timer ticks and have no way to return a
        /// value.
        /// </summary>
        private string message, title;

        /// <summary>
        /// Answers the outcome dialog: stores lblMessage, then clicks OK.
        /// </summary>
        private System.Action<Form> ReadMessage()
        {
            return form =>
            {
                message = Host.Find<Label>(form, "lblMessage").Text;
                Host.Click("buttonOK")(form);
            };
        }

        /// <summary>
        /// Used where a single window opens and only its title is checked. Closing it, rather than
        /// choosing a button, keeps the test off whatever buttons it has.
        /// </summary>
        private System.Action<Form> ReadTitle()
        {
            return form =>
            {
                title = form.Text;
                form.Close();
            };
        }

        [Fact]
        public void Autotune_preselects_the_drive_mode_and_writes_the_chosen_one_once_DANGER_is_accepted()
        {
            bool completePreselected = false, result = false;
            // The answers are given in order: on the panel, radioTuneStatic1 then OK; on DANGER,
            // OK; on the outcome, its message is read. F400 ending at "4" fixes radioTuneStatic1
            // as mode 4.
            List<string> shown = Host.Answer(() => result = host.Function.Execute(), form =>
            {
                completePreselected = Host.Find<RadioButton>(form, "radioComplete").Checked;
                Host.Click("radioTuneStatic1", "buttonOK")(form);
            }, Host.Click("buttonOK"), ReadMessage());
            Assert.True(completePreselected);
            Assert.Equal(new[] { Panel, Danger, Outcome }, shown);
            Assert.Equal("Autotune successful.", message);
            Assert.Equal("4", host[Host.F400]);
            Assert.True(result);
        }

        [Theory]
        [InlineData("MDL#DeviceParameters|CFG#RAM|PRM#F700|ATB#Value", "1")]
        [InlineData("MDL#Environment|CFG#States|CFG#DeviceStates|PRM#MotorRunning|ATB#value", "true")]
        public void Autotune_is_refused_with_an_error_when_the_drive_is_locked_or_its_motor_runs(string path, string value)
        {
            host[path] = value;
            bool result = true;
            List<string> shown = Host.Answer(() => result = host.Function.Execute(), ReadTitle());
            Assert.Single(shown);
            Assert.StartsWith("The user has to enable the authorizations", title);
            Assert.Equal("2", host[Host.F400]);
            Assert.False(result);
        }

        [Fact]
        public void A_failed_read_of_the_drive_is_reported_as_an_unsuccessful_autotune()
        {
            // TransfertTool.ReadParameter feeds this text to ushort.Parse, which throws
            // FormatException. The run must turn that into a single window titled as unsuccessful
            // and a false result.
            host[Host.F400] = "unreadable";
            bool result = true;
            List<string> shown = Host.Answer(() => result = host.Function.Execute(), ReadTitle());
            Assert.Single(shown);
            Assert.Equal("Autotune unsuccessful.", title);
            Assert.False(result);
        }

        [Fact]
        public void Cancel_in_the_panel_or_a_refused_DANGER_screen_writes_nothing()
        {
            // First case: Cancel on the panel opens nothing more. Second case: OK on the panel,
            // then Cancel on DANGER, stops after two windows. Neither case may write, so F400
            // stays "2".
            Assert.Equal(new[] { Panel }, Host.Answer(() => Assert.False(host.Function.Execute()), Host.Click("radioTuneStatic1", "buttonCancel")));
            Assert.Equal(new[] { Panel, Danger }, Host.Answer(() => Assert.False(host.Function.Execute()), Host.Click("radioTuneStatic1", "buttonOK"), Host.Click("buttonCancel")));
            Assert.Equal("2", host[Host.F400]);
        }

        [Fact]
        public void Mode_0_is_written_without_the_DANGER_screen()
        {
            bool result = false;
            // Mode 0 goes straight from the panel to the outcome dialog and writes "0" to F400.
            List<string> shown = Host.Answer(() => result = host.Function.Execute(), Host.Click("radioDisabled", "buttonOK"), ReadMessage());
            Assert.Equal(new[] { Panel, Outcome }, shown);
            Assert.Equal("0", host[Host.F400]);
            Assert.True(result);
        }

        [Fact]
        public void A_drive_offline_is_not_written_and_the_autotune_is_reported_unsuccessful()
        {
            // Online needs this attribute to read exactly "ONLINE". With "OFFLINE", no
            // communication service is handed out and ServiceTool.Connect leaves the tool
            // unconnected. The windows still open in full, but nothing is written and the outcome
            // reports failure.
            host[ConnexionStatus] = "OFFLINE";
            bool result = true;
            Host.Answer(() => result = host.Function.Execute(), Host.Click("radioTuneStatic1", "buttonOK"), Host.Click("buttonOK"), ReadMessage());
            Assert.Equal("Autotune unsuccessful.", message);
            Assert.Equal("2", host[Host.F400]);
            Assert.False(result);
        }

        [Fact]
        public void Connection_status_is_true_only_when_the_drive_is_ONLINE()
        {
            // drive.txt holds "ONLINE" here, so the status is true until the test changes it.
            Assert.True(host.Function.GetConnectionStatus());
            host[ConnexionStatus] = "OFFLINE";
            Assert.False(host.Function.GetConnectionStatus());
        }
    }
}
