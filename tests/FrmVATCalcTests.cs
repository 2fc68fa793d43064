/*
 * Tests the VAT calculator's main form and its rate settings dialog by driving real WinForms
 * instances rather than mocks. SetUp moves the process into a new, randomly named temporary
 * directory before opening the form, so every test starts in an empty folder, and the settings
 * file written on close lands there. TearDown closes the form, goes back to the old directory and
 * deletes the temporary one. The helpers reach private controls by field name through reflection,
 * fill the amount fields and click the buttons. WithSettings reaches the modal settings dialog
 * from inside its own message loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace VATCalculatorEX.Tests
{
    /// <summary>
    /// Drives the real forms in an empty temporary working directory; private controls are reached
    /// by reflection, by name. Needs an X display (xvfb-run) under Mono.
    /// </summary>
    [TestFixture]
    [SetCulture("en-US")]
    public class FrmVATCalcTests
    {
        #region Variables

        /// <summary>
        /// Saved in SetUp and restored in TearDown so later fixtures run in the directory they
        /// started with.
        /// </summary>
        private string oldDirectory;
        private string workDirectory;
        private FrmVATCalc form;

        #endregion

        #region Setup

        [SetUp]
        public void SetUp()
        {
            oldDirectory = Environment.CurrentDirectory;
            workDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(workDirectory);
            // Must happen before Open, so the form starts in the empty directory.
            Environment.CurrentDirectory = workDirectory;
            form = Open();
        }

        [TearDown]
        public void TearDown()
        {
            // Closing comes before the delete so that the file the form writes on close is removed
            // along with the directory; after the closing test this is the reopened form.
            form.Close();
            Environment.CurrentDirectory = oldDirectory;
            Directory.Delete(workDirectory, true);
        }

        #endregion

        #region Helpers

        private static FrmVATCalc Open()
        {
            FrmVATCalc f = new FrmVATCalc();
            // Shown so the buttons are visible, since PerformClick raises Click only on a control
            // that can be selected.
            f.Show();
            return f;
        }

        private static T Get<T>(Form owner, string name)
        {
            // Looks up a private instance field declared on the form's runtime type; a wrong name
            // makes GetField return null and the test fail with a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Click(Form owner, string name)
        {
            Get<Button>(owner, name).PerformClick();
        }

        private string[] Fields()
        {
            return new string[] { Get<TextBox>(form, "txtNetto").Text, Get<TextBox>(form, "txtMwst").Text, Get<TextBox>(form, "txtBrutto").Text };
        }

        /// <summary>
        /// Returns the net, VAT and gross texts as they stand after the calculate button has run.
        /// </summary>
        private string[] Calculate(string netto, string mwst, string brutto)
        {
            Get<TextBox>(form, "txtNetto").Text = netto;
            Get<TextBox>(form, "txtMwst").Text = mwst;
            Get<TextBox>(form, "txtBrutto").Text = brutto;
            Click(form, "btnBerechnen");
            return Fields();
        }

        /// <summary>
        /// Clicks VAT Rates and runs act on the open dialog from inside its modal loop. Returns the
        /// DialogResult that the dialog's own buttons left; a dialog still open after act is closed.
        /// </summary>
        private DialogResult WithSettings(Action<FrmSettings> act)
        {
            DialogResult result = DialogResult.None;
            // The Forms timer ticks on the UI thread, so it keeps firing while the click below is
            // blocked in the dialog's modal loop.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    FrmSettings dialog = open as FrmSettings;
                    if (dialog == null)
                        continue;
                    // Stopped before act runs so that a later tick cannot start act on the same
                    // dialog a second time.
                    timer.Stop();
                    act(dialog);
                    result = dialog.DialogResult;
                    // If act left no result, the dialog is closed so the modal call returns; a
                    // result of None is then reported.
                    if (result == DialogResult.None)
                        dialog.Close();
                    return;
                }
            };
            timer.Start();
            // Blocks until the dialog closes. If no dialog opens, it returns at once and the
            // result stays None.
            Click(form, "btnEinstellungen");
            timer.Dispose();
            return result;
        }

        private static void EnterRates(FrmSettings dialog, string vat1, string vat2)
        {
            Get<TextBox>(dialog, "txtVAT1").Text = vat1;
            Get<TextBox>(dialog, "txtVAT2").Text = vat2;
        }

        #endregion

        #region Tests

        [Test]
        public void StartWithoutFileShowsDefaultRatesFirstChosen()
        {
            Assert.AreEqual("19%", Get<RadioButton>(form, "rb1").Text);
            Assert.IsTrue(Get<RadioButton>(form, "rb1").Checked);
            Assert.AreEqual("7%", Get<RadioButton>(form, "rb2").Text);
        }

        [Test]
        public void CalculateFillsTheOtherTwoFields()
        {
            // At the default 19%, a net of 100 gives 19.00 VAT and 119.00 gross, and a gross of
            // 119 gives back a net of 100. The en-US culture makes the decimal point a dot.
            Assert.AreEqual(new string[] { "100.00", "19.00", "119.00" }, Calculate("100", "", ""));
            Assert.AreEqual(new string[] { "100.00", "19.00", "119.00" }, Calculate("", "", "119"));
            Get<RadioButton>(form, "rb2").Checked = true;
            // At 7%, a VAT amount of 7 gives a net of 100.00 and a gross of 107.00.
            Assert.AreEqual(new string[] { "100.00", "7.00", "107.00" }, Calculate("", "7", ""));
        }

        [Test]
        public void CalculateTakesTheFirstPositiveFieldAndCountsBadEntriesAsZero()
        {
            // Net is filled first, so the gross of 500 is ignored and overwritten.
            Assert.AreEqual(new string[] { "100.00", "19.00", "119.00" }, Calculate("100", "", "500"));
            Assert.AreEqual(new string[] { "0.00", "0.00", "0.00" }, Calculate("abc", "", ""));
        }

        [Test]
        public void ClickingAnAmountFieldClearsAllThree()
        {
            // OnMouseClick is protected on Control, so it is called by reflection to raise
            // MouseClick without real mouse input.
            MethodInfo onMouseClick = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (string name in new string[] { "txtNetto", "txtMwst", "txtBrutto" })
            {
                // The fields are refilled before each click, so every text box is checked against
                // filled values.
                Calculate("100", "", "");
                onMouseClick.Invoke(Get<TextBox>(form, name), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                Assert.AreEqual(new string[] { "", "", "" }, Fields(), name);
            }
        }

        [Test]
        public void SettingsOkAppliesTheRatesAndClearsTheFields()
        {
            Calculate("100", "", "");
            DialogResult result = WithSettings(delegate(FrmSettings dialog)
            {
                EnterRates(dialog, "20", "10");
                Click(dialog, "btnOK");
            });
            Assert.AreEqual(DialogResult.OK, result);
            Assert.AreEqual("20%", Get<RadioButton>(form, "rb1").Text);
            Assert.AreEqual("10%", Get<RadioButton>(form, "rb2").Text);
            Assert.AreEqual(new string[] { "", "", "" }, Fields());
            // After OK, the new first rate of 20% is used: 100 net gives 20.00 VAT and 120.00
            // gross.
            Assert.AreEqual(new string[] { "100.00", "20.00", "120.00" }, Calculate("100", "", ""));
        }

        [Test]
        public void SettingsMarksBadEntriesRedAndCancelKeepsTheRates()
        {
            // The values are captured inside the delegate because the dialog is gone once
            // WithSettings returns.
            Color emptyColor = Color.Empty;
            Color zeroColor = Color.Empty;
            DialogResult afterEmpty = DialogResult.None;
            DialogResult afterZero = DialogResult.None;
            DialogResult result = WithSettings(delegate(FrmSettings dialog)
            {
                EnterRates(dialog, "", "10");
                // An empty first rate keeps the dialog open with a result of None, so the same
                // dialog can be corrected and tried again.
                Click(dialog, "btnOK");
                emptyColor = Get<TextBox>(dialog, "txtVAT1").BackColor;
                afterEmpty = dialog.DialogResult;
                // A zero second rate is also rejected and marked red.
                EnterRates(dialog, "20", "0");
                Click(dialog, "btnOK");
                zeroColor = Get<TextBox>(dialog, "txtVAT2").BackColor;
                afterZero = dialog.DialogResult;
                Click(dialog, "btnCancel");
            });
            Assert.AreEqual(Color.Red, emptyColor);
            Assert.AreEqual(DialogResult.None, afterEmpty);
            Assert.AreEqual(Color.Red, zeroColor);
            Assert.AreEqual(DialogResult.None, afterZero);
            Assert.AreEqual(DialogResult.Cancel, result);
            Assert.AreEqual("19%", Get<RadioButton>(form, "rb1").Text);
            Assert.AreEqual("7%", Get<RadioButton>(form, "rb2").Text);
        }

        [Test]
        public void ClosingSavesRatesAndChoiceForTheNextStart()
        {
            WithSettings(delegate(FrmSettings dialog)
            {
                EnterRates(dialog, "20", "10");
                Click(dialog, "btnOK");
            });
            // Choosing the second rate before closing checks that the selection is saved as well
            // as the rate texts.
            Get<RadioButton>(form, "rb2").Checked = true;
            form.Close();
            Assert.IsTrue(File.Exists("VATCalculatorEX.xml"));
            // The new form reads the file from the same working directory, and TearDown later
            // closes this instance.
            form = Open();
            Assert.AreEqual("20%", Get<RadioButton>(form, "rb1").Text);
            Assert.AreEqual("10%", Get<RadioButton>(form, "rb2").Text);
            Assert.IsTrue(Get<RadioButton>(form, "rb2").Checked);
        }

        #endregion
    }
}
