/*
 * Pairs a label with a content string; both are set by the constructor and stay writable.
 */
using WelleRex.Models;

namespace TachiFox.GUI.ViewData
{
    public class ListItem
    {
        public string Label { get; set; }
        public string Content { get; set; }

        public ListItem(string label, string content)
        {
            this.Label = label;
            this.Content = content;
        }
    }
}
