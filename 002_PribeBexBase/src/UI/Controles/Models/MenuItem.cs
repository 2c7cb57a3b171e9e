/*
 * Describes one menu entry, either a separator or a command with its parameter, and nests children
 * in SubItems, which starts as an empty list so a tree can be built without null checks.
 */
using System.Collections.Generic;
using System.Windows.Input;

namespace PribeBex.Base.UI.Controles.Models
{
    public class MenuItem
    {
        public MenuItem()
        {
            SubItems = [];
        }
        public string Text { get; set; }
        public System.Uri IconUrl { get; set; }
        public bool IsSeparator { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public List<MenuItem> SubItems { get; set; }
    }
}
