/*
 * Parses a comma-separated list of key=value pairs, or the single '*', into tokens, and tests
 * whether one such list contains every pair of another. The constructor runs ParseTokens, which
 * calls SplitQuoted twice: on commas for the pairs, then on '=' within each pair. ToString and
 * IsMatch only read the stored tokens.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Provides parsing for DN (Distinguished Name) strings.
	/// </summary>
	public class DistinguishedName
	{
		private struct DnToken
		{
			public string Key;
			public string Value;
		}

		private DnToken[] _tokens;

		/// <summary>
		/// Parses DN string into tokens. DN can be in form of
		///		'CN=Name, DC=Domain1, DC=Domain2'
		///	or replaced by '*'.
		/// </summary>
		public DistinguishedName(string distinguishedName)
		{
			ExceptionUtils.CheckParamNotNull("distinguishedName", distinguishedName, true);

			// '*' yields no tokens, which ToString renders back as '*' and which IsMatch treats as
			// matching any name.
			if (distinguishedName == "*")
			{
				_tokens = new DnToken[0];
				return;
			}

			_tokens = ParseTokens(distinguishedName);
			if (_tokens.Length < 1)
				throw new ArgumentException("Invalid DN format.", "distinguishedName");
		}

		public override string ToString()
		{
			if (_tokens.Length == 0)
				return "*";

			StringBuilder sb = new StringBuilder();
			foreach (DnToken token in _tokens)
			{
				if (sb.Length > 0)
					sb.Append(", ");
				sb.Append(token.Key);
				sb.Append("=");
				sb.Append(token.Value);
			}
			return sb.ToString();
		}

		public bool IsMatch(DistinguishedName partialDistinguishedName)
		{
			// Every token of the argument must equal some token here by key and value, ignoring
			// case and order; for example 'CN=Name, DC=Domain1' matches 'dc=domain1'.
			foreach (DnToken partialToken in partialDistinguishedName._tokens)
			{
				bool found = _tokens.Any(token =>
					string.Equals(token.Key, partialToken.Key, StringComparison.OrdinalIgnoreCase) &&
					string.Equals(token.Value, partialToken.Value, StringComparison.OrdinalIgnoreCase));
				if (!found)
					return false;
			}
			return true;
		}

		private static DnToken[] ParseTokens(string distinguishedName)
		{
			// Each part must split into exactly one key and one value; a trailing comma as in
			// 'CN=a,' leaves an empty last part that splits into no pieces, so it throws.
			string[] parts = SplitQuoted(distinguishedName, ',');
			DnToken[] tokens = new DnToken[parts.Length];

			for (int i = 0; i < parts.Length; i++)
			{
				string[] pair = SplitQuoted(parts[i], '=');
				if (pair.Length != 2)
					throw new ArgumentException("Invalid DN format.", "distinguishedName");

				tokens[i].Key = pair[0].Trim();
				if (tokens[i].Key.Length == 0)
					throw new ArgumentException("Invalid DN format.", "distinguishedName");

				tokens[i].Value = pair[1].Trim();
				if (tokens[i].Value.Length == 0)
					throw new ArgumentException("Invalid DN format.", "distinguishedName");
			}
			return tokens;
		}

		private static string[] SplitQuoted(string text, char separator)
		{
			const char quote = '"';
			const char escape = '\\';
			bool inQuotes = false;
			int start = 0;
			ArrayList parts = new ArrayList();

			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				// Quote and backslash characters stay in the returned parts, so a value written as
				// "a,b" keeps its quotes; a backslash only stops the next character from acting as
				// a quote or separator.
				if (ch == quote)
				{
					inQuotes = !inQuotes;
				}
				else if (ch == escape)
				{
					if (i < text.Length - 1)
						i++;
				}
				else if (!inQuotes && ch == separator)
				{
					parts.Add(text.Substring(start, i - start));
					start = i + 1;
				}

				// The final part is added on the last character, after that character is handled;
				// empty text adds no parts at all, and an unclosed quote throws.
				if (i == text.Length - 1)
				{
					if (inQuotes)
						throw new ArgumentException("Invalid DN format.", "distinguishedName");
					parts.Add(text.Substring(start, i - start + 1));
				}
			}

			return (string[])parts.ToArray(typeof(string));
		}
	}
}
