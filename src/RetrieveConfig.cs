/*
 * Exposes a custom question that looks up a configuration setting by group and key and publishes
 * its text as a single output. UpdateAttributes and WriteHtml run the same steps: read the Key and
 * Group inputs, get the configuration root from the service locator, read the combined path, and
 * store any value found. Exceptions go to the trace instead of being thrown.
 */
using Intelledox.Extension.CustomQuestion;
using Intelledox.QAWizard;
using Microsoft.Extensions.Configuration;
using CommonServiceLocator;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;

namespace RetrieveConfigValue
{
    public class RetrieveConfig : CustomQuestionExtension
    {
        public override ExtensionIdentity ExtensionIdentity { get; protected set; } = new ExtensionIdentity
        {
            Id = new Guid("732b7ff6-507a-45c9-8ee9-40ac7f9bd42d"),
            Name = "Retrieve Config Value"
        };

        /// <summary>
        /// These Guids identify the inputs and the output, and must match the Ids in
        /// GetAvailableInputs, GetAvailableOutputs and the lookup methods.
        /// </summary>
        private Guid _inputKeyGuid = new Guid("56572fa0-e921-4280-abf2-21d9d50ca3c2");
        private Guid _inputGroupGuid = new Guid("e874f5bf-f800-44b0-92b6-b1a9a2fa88e6");
        private Guid _outputValueGuid = new Guid("87bc332e-32bf-459b-aa67-6b7996d9ebe6");



        public override byte[] Icon16x16Png => IconHelper.GetResourceBytes("RetrieveConfigValue.retrieveicon16.png");

        public override byte[] Icon48x48Png => IconHelper.GetResourceBytes("RetrieveConfigValue.retrieveicon32.png");

        public override void UpdateAttributes(string controlPrefix, NameValueCollection postedFormValues, CustomQuestionProperties props)
        {
            try
            {
                // Missing inputs default to an empty string, so an absent key ends the lookup
                // below without touching the output.
                string key = props.GetInputValue(_inputKeyGuid, string.Empty);
                string group= props.GetInputValue(_inputGroupGuid, string.Empty);
                if (string.IsNullOrEmpty(key)) 
                { 
                    return;
                }
                var c = ServiceLocator.Current.GetInstance<IConfigurationRoot>();
                // Configuration paths use a colon separator, so group "Smtp" and key "Host" read
                // "Smtp:Host", and an empty group gives ":Host".
                string v = c[string.Format("{0}:{1}",group,key)];

                // The indexer yields null for an absent path, which leaves any earlier output
                // value unchanged.
                if (v is null)
                {
                    return;
                }
                props.UpdateAttribute(_outputValueGuid, v);
            }
            catch (Exception ex)
            {
                // Errors are only traced, so the caller never sees an exception and the output
                // keeps its prior value.
                Trace.TraceError(ex.ToString());
            }
        }
        /// <summary>
        /// Both inputs are marked required, though the lookup itself stops only on an empty key.
        /// </summary>
        public override List<AvailableInput> GetAvailableInputs()
        {
            return new List<AvailableInput>()
            {
                new AvailableInput
                            {
                                Id = _inputKeyGuid,
                                Name = "Key",
                                Required=true
                            },
    new AvailableInput
    {
        Id = _inputGroupGuid,
        Name = "Group",
                                  Required=true
    }
            };

        }
        public override List<AvailableOutput> GetAvailableOutputs()
        {
            return new List<AvailableOutput>()
            {
                new AvailableOutput
                            {
                                Id = _outputValueGuid,
                                Name = "Value",
                                OutputType = Intelledox.Model.CustomQuestionOutputType.Single
                            }
            };
        }
        /// <summary>
        /// Writes no markup to writer; it repeats the lookup from UpdateAttributes so the output is
        /// set when the question renders.
        /// </summary>
        public override void WriteHtml(string controlPrefix, CustomQuestionProperties props, TextWriter writer)
        {
            try
            {
                string key = props.GetInputValue(_inputKeyGuid, string.Empty);
                string group = props.GetInputValue(_inputGroupGuid, string.Empty);
                if (string.IsNullOrEmpty(key))
                {
                    return;
                }
                var c = ServiceLocator.Current.GetInstance<IConfigurationRoot>();
                string v = c[string.Format("{0}:{1}", group, key)];

                if (v is null)
                {
                    return;
                }
                props.UpdateAttribute(_outputValueGuid, v);
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.ToString());
            }
        }
    }
}
