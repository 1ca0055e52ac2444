/*
 * Drives the plug-in's three windows directly: the mode panel, the DANGER screen and the result
 * dialog. Each call that shows a window blocks, and Host.Answer hands each window that opens to
 * the next answer. Each answer reads controls by name, stores what it sees in locals and clicks or
 * closes. The asserts run only after the show call has returned. xUnit builds the class again for
 * every test, so each test starts from the values in drive.txt.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Mode = ATV212Autotune.ATV212AutotunePanel.AutotuneModalResult;

namespace ATV212Autotune.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Overwriting this attribute of the loaded drive is how the firmware test gives the panel
        /// a firmware other than the shipped one.
        /// </summary>
        private const string Firmware = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Firmware Version";
        private readonly Host host = new Host();

        [Fact]
        public void Panel_preselects_the_given_mode_and_OK_returns_the_checked_one()
        {
            bool completePreselected = false;
            Mode result = Mode.amrNone;
            // ShowModal takes the mode to preselect and a flag. With false, the next test expects
            // only radioDisabled to be enabled. Here amrOktun2 must check radioComplete, while
            // choosing radioTuneStatic1 and then OK must return amrOkStatictun1. So the result
            // follows the radio button checked at OK, not the preselected mode.
            Host.Answer(() => result = ATV212AutotunePanel.ShowModal(new object[] { Mode.amrOktun2, true }, host.Kernel), form =>
            {
                // Read before the click, since clicking radioTuneStatic1 unchecks radioComplete.
                completePreselected = Host.Find<RadioButton>(form, "radioComplete").Checked;
                Host.Click("radioTuneStatic1", "buttonOK")(form);
            });
            Assert.True(completePreselected);
            Assert.Equal(Mode.amrOkStatictun1, result);
        }

        [Fact]
        public void Panel_with_the_command_inactive_allows_only_Disabled_and_Cancel_returns_amrCancel()
        {
            string[] enabled = null;
            bool okEnabled = true;
            Mode result = Mode.amrNone;
            Host.Answer(() => result = ATV212AutotunePanel.ShowModal(new object[] { Mode.amrOktun0, false }, host.Kernel), form =>
            {
                // Names of every enabled control in the group. Expecting exactly radioDisabled
                // means every other control in the group must be disabled, not just the other
                // modes.
                enabled = Host.Find<GroupBox>(form, "groupBoxAutotune").Controls.Cast<Control>().Where(c => c.Enabled).Select(c => c.Name).ToArray();
                okEnabled = Host.Find<Button>(form, "buttonOK").Enabled;
                // buttonOK is disabled, so Cancel is the only way out and must map to amrCancel.
                Host.Click("buttonCancel")(form);
            });
            Assert.Equal(new[] { "radioDisabled" }, enabled);
            Assert.False(okEnabled);
            Assert.Equal(Mode.amrCancel, result);
        }

        [Fact]
        public void Panel_for_other_firmware_hides_extra_modes_and_explains_Initialize_and_Complete_in_red()
        {
            host[Firmware] = "V5.3IE00";
            string[] visible = null;
            string completeText = null, initializeAction = null, completeAction = null;
            bool actionHiddenOnDisabled = false;
            Mode result = Mode.amrNone;
            Host.Answer(() => result = ATV212AutotunePanel.ShowModal(new object[] { Mode.amrOktun1, true }, host.Kernel), form =>
            {
                // Sorted by name, so the check does not depend on the order in which the panel
                // adds its controls.
                visible = Host.Find<GroupBox>(form, "groupBoxAutotune").Controls.Cast<Control>().Where(c => c.Visible).Select(c => c.Name).OrderBy(n => n).ToArray();
                completeText = Host.Find<RadioButton>(form, "radioComplete").Text;
                Label action = Host.Find<Label>(form, "labelAction");
                // The action label is read after each click. Complete must show its text in red,
                // Initialize must show a text (its colour is not checked) and Disabled must hide
                // it. The strings are compared verbatim, spaces included, so any edit to the
                // panel's texts must be made here too.
                Host.Click("radioComplete")(form);
                completeAction = action.Visible && action.ForeColor == Color.Red ? action.Text : null;
                Host.Click("radioInitialize")(form);
                initializeAction = action.Visible ? action.Text : null;
                Host.Click("radioDisabled")(form);
                actionHiddenOnDisabled = !action.Visible;
                // OK is clicked with radioDisabled checked. The expected amrOktun0 ties Disabled
                // to mode 0, as FunctionTests' mode 0 test does through F400.
                Host.Click("buttonOK")(form);
            });
            Assert.Equal(new[] { "radioComplete", "radioDisabled", "radioInitialize" }, visible);
            Assert.Equal(" Stator resistance RS  measured succesfully ", completeText);
            Assert.Equal("Motor Tune performed succesfully.", completeAction);
            Assert.Equal("ATV230 will measure the Stator resistance RS ", initializeAction);
            Assert.True(actionHiddenOnDisabled);
            Assert.Equal(Mode.amrOktun0, result);
        }

        [Fact]
        public void Danger_screen_shows_its_texts_and_OK_answers_accepted()
        {
            string[] texts = null;
            object[] result = null;
            // FunctionsManagerBrick.Display looks the id up in a dictionary, whose indexer throws
            // KeyNotFoundException for an unregistered id. So this runs only if
            // AutotuneSafetyWarning is registered under "AutotuneSafetyScreenId" by the time Host
            // is built.
            Host.Answer(() => result = host.FunctionManager.DisplayComplexDialogBoxNoBorder("AutotuneSafetyScreenId", new object[] { false }), form =>
            {
                AutotuneSafetyWarning warning = (AutotuneSafetyWarning)form;
                // The three statements are blanked first, so text set at construction cannot
                // satisfy the assert. The texts must be present after ChangeUICulture with the
                // invariant culture.
                warning.StatementOfHazard = warning.StatementOfAvoidance = warning.StatementOfConsequence = "";
                warning.ChangeUICulture(CultureInfo.InvariantCulture);
                texts = Host.Texts(form);
                Host.Click("buttonOK")(form);
            });
            // Subset lets other texts (buttons, blanks, the window title) appear. Only these four
            // must be found somewhere in the window's control tree.
            Assert.Subset(new HashSet<string>(texts), new HashSet<string> { "DANGER", "Follow the below actions to avoid risk:", "Hazard: Machine operation involves rotating mechanical parts that can cause death or serious injury.", "Failure to follow these instructions will result in death or serious injury." });
            // GenericSafetyDialogBox.ValidateDialog stores a boxed int 1 on OK. Comparing the
            // strings keeps the check independent of the boxed type.
            Assert.Equal("1", result[0].ToString());
        }

        [Fact]
        public void Result_dialog_shows_the_given_message_and_image_and_reports_Ok_however_it_closes()
        {
            Bitmap image = new Bitmap(4, 4);
            // Each pass closes the dialog in its own way: by OK, then by Form.Close as the title
            // bar's close does. Both must report Ok.
            foreach (System.Action<Form> close in new System.Action<Form>[] { Host.Click("buttonOK"), form => form.Close() })
            {
                string message = null;
                Image shownImage = null;
                ATV212AutotuneResult.AutotuneModalResult result = ATV212AutotuneResult.AutotuneModalResult.None;
                Host.Answer(() => result = ATV212AutotuneResult.ShowModal(host.Kernel, new object[] { "Done", image }), form =>
                {
                    message = Host.Find<Label>(form, "lblMessage").Text;
                    shownImage = Host.Find<PictureBox>(form, "pbAutotuneStatusImage").Image;
                    close(form);
                });
                Assert.Equal("Done", message);
                // Same, not Equal: the dialog must show the very Bitmap it was given.
                Assert.Same(image, shownImage);
                Assert.Equal(ATV212AutotuneResult.AutotuneModalResult.Ok, result);
            }
        }
    }
}
