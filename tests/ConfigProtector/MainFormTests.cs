using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using NUnit.Framework;
using Tools.ConfigProtector;

namespace ConfigProtector.Tests
{
    /// <summary>Drives the Config Protector's jobs through its own form and button wiring.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MainFormTests
    {
        private MainForm form;

        [SetUp]
        public void Open()
        {
            form = new MainForm();
            form.Show(); // raises Load, which fills in the default key lengths
        }

        [TearDown]
        public void Close() => form.Dispose();

        /// <summary>
        /// Controls are reached by their private field names, so renaming a designer field breaks
        /// these tests with a NullReferenceException.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>
        /// Calling the protected OnClick runs the button's Click handlers as a user click would.
        /// </summary>
        private void Click(string button) =>
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Field<Button>(button), new object[] { EventArgs.Empty });

        [Test]
        public void ProtectedConfigEntryUnprotectsToTheSameText()
        {
            Field<TextBox>("textBoxConfigEntry").Text = "Server=127.0.0.1;Password=secret";
            Click("buttonEncrypt");
            string protectedText = Field<TextBox>("textBoxEncryptedEntry").Text;
            // The protected entry must be valid Base64.
            Assert.That(Convert.FromBase64String(protectedText), Is.Not.Empty);

            // The source box is cleared, so a matching text afterwards can only come from
            // decrypting.
            Field<TextBox>("textBoxConfigEntry").Text = "";
            Click("buttonDecrypt");
            Assert.That(Field<TextBox>("textBoxConfigEntry").Text, Is.EqualTo("Server=127.0.0.1;Password=secret"));
        }

        [Test]
        public void ProtectedFileHoldsBytesThatUnprotectToTheSource()
        {
            string source = Path.GetTempFileName(), target = source + ".prsa";
            File.WriteAllText(source, "<RSAKeyValue><Modulus>AQAB</Modulus></RSAKeyValue>");
            Field<TextBox>("textBoxSourceFile").Text = source;
            Field<TextBox>("textBoxTargetFile").Text = target;
            Click("buttonEncryptFile");

            byte[] stored = File.ReadAllBytes(target);
            Assert.That(stored, Is.Not.EqualTo(File.ReadAllBytes(source)));
            // The file is protected with DPAPI in LocalMachine scope and no entropy; the stored
            // bytes differ from the source.
            Assert.That(ProtectedData.Unprotect(stored, null, DataProtectionScope.LocalMachine), Is.EqualTo(File.ReadAllBytes(source)));
            File.Delete(source);
            File.Delete(target);
        }

        [Test]
        public void MachineKeyHasValidationAndDecryptionKeysOfTheDefaultLengths()
        {
            Click("buttonGenerateMachineKey");
            // 128 hex digits make a 64-byte validation key and 64 hex digits a 32-byte decryption
            // key.
            Assert.That(Field<TextBox>("textBoxGenerateMachineKey").Text, Does.Match(
                "^<machineKey validationKey=\"[0-9A-F]{128}\" decryptionKey=\"[0-9A-F]{64}\" validation=\"HMACSHA256\" decryption=\"AES\" />$"));
        }

        [Test]
        public void UnprotectingTextThatIsNotProtectedDataShowsTheDecryptionError()
        {
            string caption = null;
            // The error dialog is modal and blocks Click. The timer ticks inside its message loop,
            // records the caption of the first other open form and closes it, so Click can return.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open != form) { caption = open.Text; timer.Stop(); open.Close(); return; }
            };
            timer.Start();
            Field<TextBox>("textBoxConfigEntry").Text = "unchanged";
            Field<TextBox>("textBoxEncryptedEntry").Text = "not protected data";
            Click("buttonDecrypt");

            Assert.That(caption, Is.EqualTo("Decryption Error"));
            // A failed decryption leaves the source box unchanged.
            Assert.That(Field<TextBox>("textBoxConfigEntry").Text, Is.EqualTo("unchanged"));
        }
    }
}
