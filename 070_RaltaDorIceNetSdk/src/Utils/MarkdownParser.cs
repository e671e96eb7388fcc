namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Markdown to HTML through Markdig (CommonMark).
    /// </summary>
    internal class MarkdownParser
    {
        public bool EnableToHtml { get; set; }

        public string ConvertToHtml(string markupText)
        {
            return Markdig.Markdown.ToHtml(markupText ?? "");
        }
    }
}
