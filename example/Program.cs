/*
 * Runs the RetrieveConfig extension outside its host from the command line. It loads the JSON
 * settings file named by the first argument and registers it with the service locator before
 * creating the plugin. It prints the plugin's identity, icon sizes, inputs and first output. It
 * then fills the Group and Key inputs from the other two arguments into two property sets and
 * reports the value that WriteHtml and UpdateAttributes each store.
 */
using CommonServiceLocator;
using Intelledox.QAWizard;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Specialized;
using System.IO;

namespace RetrieveConfigValue.Example
{
    /// <summary>
    /// Does the host's part. Arguments: a settings file, a Group and a Key.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // A relative args[0] is resolved against the current directory. At least three
            // arguments are needed (file, Group, Key), or the indexing throws.
            var configuration = new ConfigurationBuilder().AddJsonFile(Path.GetFullPath(args[0])).Build();
            ServiceLocator.SetLocatorProvider(() => new ConfigurationLocator(configuration));
            var plugin = new RetrieveConfig();
            Console.WriteLine($"{plugin.ExtensionIdentity.Name} ({plugin.ExtensionIdentity.Id})");
            Console.WriteLine($"Icons: {plugin.Icon16x16Png.Length} and {plugin.Icon48x48Png.Length} bytes");
            // Each call gets its own property set, so the value one call stores cannot show up as
            // the other's result.
            var props = new[] { new CustomQuestionProperties(), new CustomQuestionProperties() };
            foreach (var input in plugin.GetAvailableInputs())
            {
                Console.WriteLine($"Input {input.Name}, required: {input.Required}");
                // Both sets get the same value: the input named Key takes args[2] and every other
                // input takes args[1]. For example, "settings.json Mail Host" gives Key=Host and
                // Group=Mail.
                props[0].Inputs[input.Id] = props[1].Inputs[input.Id] = input.Name == "Key" ? args[2] : args[1];
            }
            // Only the first declared output is read, so at least one output must be declared.
            var output = plugin.GetAvailableOutputs()[0];
            Console.WriteLine($"Output {output.Name}, type: {output.OutputType}");

            var writer = new StringWriter();
            plugin.WriteHtml("q", props[0], writer);
            // No posted form values are passed.
            plugin.UpdateAttributes("q", new NameValueCollection(), props[1]);
            Console.WriteLine($"WriteHtml wrote \"{writer}\", Value: {ValueOf(props[0])}");
            Console.WriteLine($"UpdateAttributes Value: {ValueOf(props[1])}");

            // This local function is called above its declaration, which C# allows. It reports
            // "not set" when the plugin left the output absent.
            string ValueOf(CustomQuestionProperties p) => p.Outputs.TryGetValue(output.Id, out string value) ? value : "not set";
        }
    }
}
