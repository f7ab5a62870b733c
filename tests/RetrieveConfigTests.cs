/*
 * Tests RetrieveConfig against an in-memory configuration holding Mail:Host = smtp.local, which
 * the constructor registers through the service locator. xUnit builds a new class instance for
 * each test, so every test gets a fresh plugin and a reinstalled locator provider. The Run helper
 * fills the inputs, calls either WriteHtml or UpdateAttributes, checks that nothing was written,
 * and returns the stored output. The tests cover identity and icons, declared inputs and outputs,
 * a successful lookup, and the cases that leave the value unset.
 */
using CommonServiceLocator;
using Intelledox.Model;
using Intelledox.QAWizard;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace RetrieveConfigValue.Tests
{
    public class RetrieveConfigTests
    {
        private readonly RetrieveConfig _plugin = new RetrieveConfig();

        public RetrieveConfigTests()
        {
            // The colon separates configuration sections, so Group "Mail" with Key "Host"
            // addresses this entry.
            var configuration = new ConfigurationBuilder()
                .AddInMemoryCollection(new Dictionary<string, string> { ["Mail:Host"] = "smtp.local" }).Build();
            ServiceLocator.SetLocatorProvider(() => new ConfigurationLocator(configuration));
        }

        private string Run(string key, bool render)
        {
            var props = new CustomQuestionProperties();
            foreach (var input in _plugin.GetAvailableInputs())
            {
                // The Group is always "Mail" and only the Key varies between calls.
                props.Inputs[input.Id] = input.Name == "Key" ? key : "Mail";
            }
            var writer = new StringWriter();
            if (render)
            {
                _plugin.WriteHtml("q", props, writer);
            }
            else
            {
                _plugin.UpdateAttributes("q", new NameValueCollection(), props);
            }
            // Neither path may write markup, not even WriteHtml.
            Assert.Empty(writer.ToString());
            // If the plugin stored no value, the out variable stays null and the method returns
            // null.
            props.Outputs.TryGetValue(_plugin.GetAvailableOutputs()[0].Id, out string value);
            return value;
        }

        [Fact]
        public void RegistersIdentityAndEmbeddedIcons()
        {
            Assert.Equal("732b7ff6-507a-45c9-8ee9-40ac7f9bd42d", _plugin.ExtensionIdentity.Id.ToString());
            Assert.Equal("Retrieve Config Value", _plugin.ExtensionIdentity.Name);
            // A PNG file starts with one non-ASCII byte followed by the letters "PNG", so bytes 1
            // to 3 identify both icons as PNG data.
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(_plugin.Icon16x16Png, 1, 3));
            Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(_plugin.Icon48x48Png, 1, 3));
        }

        [Fact]
        public void DeclaresKeyAndGroupInAndValueOut()
        {
            // The inputs must come in this order, Key then Group, and both must be required.
            Assert.Equal(new[] { "Key True", "Group True" }, _plugin.GetAvailableInputs().Select(i => i.Name + " " + i.Required));
            var output = Assert.Single(_plugin.GetAvailableOutputs());
            Assert.Equal(("Value", CustomQuestionOutputType.Single), (output.Name, output.OutputType));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PostAndRenderSetValueFromGroupAndKeyAndWriteNothing(bool render)
        {
            // Mail plus Host resolves to Mail:Host, which holds "smtp.local".
            Assert.Equal("smtp.local", Run("Host", render));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void EmptyKeyMissingSettingOrNoLocatorLeaveValueUnset(bool render)
        {
            // An empty Key leaves the output unset.
            Assert.Null(Run(string.Empty, render));
            // A Key that has no configured setting also leaves the output unset.
            Assert.Null(Run("Port", render));
            // With no locator provider, getting the configuration fails. The test expects the
            // plugin to trace the exception rather than throw it.
            ServiceLocator.SetLocatorProvider(null);
            var log = new StringWriter();
            // The listener is added after the first two runs, so the log only captures what the
            // no-locator run traces.
            Trace.Listeners.Add(new TextWriterTraceListener(log));
            Assert.Null(Run("Host", render));
            Assert.Contains("Exception", log.ToString());
        }
    }
}
