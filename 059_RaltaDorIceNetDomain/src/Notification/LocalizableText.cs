/*
 * Models text that is either shown literally or looked up as a resource key. Its parameters may
 * themselves be literals or resource keys.
 */
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification
{
    public class LocalizableParameter
    {
        public string Parameter;
        public bool IsResourceKey;

        public LocalizableParameter(string parameter, bool isResourceKey = false)
        {
            Parameter = parameter;
            IsResourceKey = isResourceKey;
        }
    }

    public class LocalizableText
    {
        public string Text;
        public bool IsResourceKey;
        public LocalizableParameter[] Parameters;

        /// <summary>
        /// Parameters is set to an empty array rather than null, so callers can enumerate it
        /// without a null check.
        /// </summary>
        public LocalizableText(string text, bool isResourceKey = false)
        {
            Text = text;
            IsResourceKey = isResourceKey;
            Parameters = new LocalizableParameter[0];
        }

        /// <summary>
        /// Always marks the text as a resource key and wraps each plain string as a literal
        /// parameter.
        /// </summary>
        public LocalizableText(string resourceKey, params string[] parameters)
        {
            this.Text = resourceKey;
            this.IsResourceKey = true;
            this.Parameters = parameters.Select(parameter => new LocalizableParameter(parameter, false)).ToArray();
        }

        /// <summary>
        /// Stores the array as given. When a caller passes an existing array instead of separate
        /// arguments, later changes to that array show through.
        /// </summary>
        public LocalizableText(string resourceKey, params LocalizableParameter[] parameters)
        {
            this.Text = resourceKey;
            this.IsResourceKey = true;
            this.Parameters = parameters;
        }
    }
}
