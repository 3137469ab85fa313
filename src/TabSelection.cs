/*
 * Holds plain data linking a group RadioButton and a TabPage to a list of PageItem entries, each
 * with a label, a value and an extra tag. Neither class checks or copies what it is given.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace calsaRen
{
    internal class TabSelection {
        private RadioButton groupRadio;
        private TabPage tab;
        private List<PageItem> items;
    
        internal RadioButton GroupRadio {
            get { return groupRadio; }
            set { groupRadio = value; }
        }

        internal TabPage Tab {
            get { return tab; }
            set { tab = value; }
        }

        internal List<PageItem> Items {
            get { return items; }
            set { items = value; }
        }

        internal TabSelection() {
        }

        /// <summary>
        /// Stores the references as passed, nulls included; the list is shared with the caller, so
        /// later changes through the caller's reference show up in Items.
        /// </summary>
        internal TabSelection(RadioButton radio, TabPage tab, List<PageItem> items) {
            GroupRadio = radio;
            Tab = tab;
            Items = items;
        }
    }

    internal class PageItem {
        private string label;
        /// <summary>
        /// Typed as object, so readers must cast to whatever type the filling code stored.
        /// </summary>
        private object value;
        private object tag;
    
        internal string Label {
            get { return label; }
            set { label = value; }
        }

        internal object Value {
            // Needs this.value because the setter's implicit parameter is also named value and
            // would shadow the field.
            get { return this.value; }
            set { this.value = value; }
        }

        internal object Tag {
            get { return tag; }
            set { tag = value; }
        }

        internal PageItem() {
        }

        internal PageItem(string label, object value, object tag) {
            Label = label;
            Value = value;
            Tag = tag;
        }
    }
}
