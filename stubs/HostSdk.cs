// A plain stand-in for the forms host's extension SDK: only what RetrieveConfig uses, and a
// locator that hands out the host's configuration.
using CommonServiceLocator;
using Intelledox.Model;
using Intelledox.QAWizard;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;

namespace Intelledox.Model
{
    public enum CustomQuestionOutputType
    {
        Single
    }
}

namespace Intelledox.QAWizard
{
    public class CustomQuestionProperties
    {
        public Dictionary<Guid, string> Inputs { get; } = new Dictionary<Guid, string>();
        public Dictionary<Guid, string> Outputs { get; } = new Dictionary<Guid, string>();

        public string GetInputValue(Guid id, string defaultValue)
        {
            return Inputs.TryGetValue(id, out string value) ? value : defaultValue;
        }

        public void UpdateAttribute(Guid id, string value)
        {
            Outputs[id] = value;
        }
    }

    public class ConfigurationLocator : ServiceLocatorImplBase
    {
        private readonly IConfigurationRoot _configuration;

        public ConfigurationLocator(IConfigurationRoot configuration)
        {
            _configuration = configuration;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            return _configuration;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return new object[] { _configuration };
        }
    }
}

namespace Intelledox.Extension.CustomQuestion
{
    public class ExtensionIdentity
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class AvailableInput
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool Required { get; set; }
    }

    public class AvailableOutput
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public CustomQuestionOutputType OutputType { get; set; }
    }

    public abstract class CustomQuestionExtension
    {
        public abstract ExtensionIdentity ExtensionIdentity { get; protected set; }
        public abstract byte[] Icon16x16Png { get; }
        public abstract byte[] Icon48x48Png { get; }
        public abstract void UpdateAttributes(string controlPrefix, NameValueCollection postedFormValues, CustomQuestionProperties props);
        public abstract List<AvailableInput> GetAvailableInputs();
        public abstract List<AvailableOutput> GetAvailableOutputs();
        public abstract void WriteHtml(string controlPrefix, CustomQuestionProperties props, TextWriter writer);
    }
}
