using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RalvoLix.Controls
{
    /// <summary>
    /// Context menu that shows the items of several other context menus as one. On opening, each
    /// added menu gets its own Opening event (so it can update its items) and lends its items;
    /// they go back to their menu at the next opening, on removal and on dispose.
    /// </summary>
    public class ContextMenuStripCombiner : ContextMenuStrip
    {
        private class CombinedMenu
        {
            public ContextMenuStrip Menu;
            public bool SeparatorBefore;
            public List<ToolStripItem> LentItems = new List<ToolStripItem>();
        }

        private static readonly MethodInfo OnOpeningMethod =
            typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic);

        private readonly List<CombinedMenu> _menus = new List<CombinedMenu>();

        /// <summary>
        /// Adds a menu at the given position among the added menus (a position past the end
        /// appends it), optionally with a separator before its items.
        /// </summary>
        public void AddContextMenu(ContextMenuStrip menu, bool separatorBefore, int position)
        {
            RemoveContextMenu(menu);
            _menus.Insert(Math.Max(0, Math.Min(position, _menus.Count)), new CombinedMenu { Menu = menu, SeparatorBefore = separatorBefore });
        }

        public void RemoveContextMenu(ContextMenuStrip menu)
        {
            CombinedMenu combined = _menus.FirstOrDefault(m => m.Menu == menu);
            if (combined == null)
                return;
            ReturnItems(combined);
            _menus.Remove(combined);
        }

        protected override void OnOpening(CancelEventArgs e)
        {
            foreach (CombinedMenu combined in _menus)
                ReturnItems(combined);
            Items.Clear();

            foreach (CombinedMenu combined in _menus)
            {
                OnOpeningMethod.Invoke(combined.Menu, new object[] { new CancelEventArgs() });

                combined.LentItems = combined.Menu.Items.Cast<ToolStripItem>().ToList();
                if (combined.LentItems.Count > 0 && combined.SeparatorBefore && Items.Count > 0)
                    Items.Add(new ToolStripSeparator());
                foreach (ToolStripItem item in combined.LentItems)
                    Items.Add(item);
            }

            // An empty menu is not shown.
            e.Cancel = Items.Count == 0;
            base.OnOpening(e);
        }

        private static void ReturnItems(CombinedMenu combined)
        {
            foreach (ToolStripItem item in combined.LentItems)
                combined.Menu.Items.Add(item);
            combined.LentItems.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (CombinedMenu combined in _menus)
                    ReturnItems(combined);
            }
            base.Dispose(disposing);
        }
    }
}
