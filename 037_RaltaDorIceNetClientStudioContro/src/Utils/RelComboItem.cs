/*
 * Pairs a relation type id with display text; ToString returns only the text, so list controls
 * show it while code reads the id.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Utils
{
    public class RelComboItem
    {
        public string RelTypeId;
        public string RelTypeText;
        public RelComboItem(string id, string text)
        {
            RelTypeId = id;
            RelTypeText = text;

        }
        public override string ToString()
        {
            return RelTypeText;
        }
    }
}
