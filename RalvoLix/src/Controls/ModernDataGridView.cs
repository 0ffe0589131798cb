/*
 * A read-only, single-selection DataGridView with fixed fonts, colors and row striping, custom
 * value formatting and helpers for binding and column sizing. The constructor sets the behaviour
 * flags and styles and hooks DataError and CellFormatting. BindToPropertyDescriptedList builds
 * columns from the property metadata of a generic list's item type, and the format string each
 * column takes from that metadata is later applied by the CellFormatting handler.
 * ApplyColumnHeaderStyle runs at construction and again after binding, and
 * AutoSizeColumnsToContent sizes columns to their content while the rightmost visible column fills
 * the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RalvoLix.Controls
{
    public class ModernDataGridView : DataGridView
    {
        /// <summary>
        /// Styles are held as fields and assigned whole to the grid; ApplyColumnHeaderStyle reuses
        /// the same header style object on every call.
        /// </summary>
        private DataGridViewCellStyle columnHeaderCellStyle = new DataGridViewCellStyle();
        private DataGridViewCellStyle rowDefaultCellStyle = new DataGridViewCellStyle();
        private DataGridViewCellStyle rowAlternatingCellStyle = new DataGridViewCellStyle();

        public ModernDataGridView() : base()
        {
            this.AllowUserToAddRows = false;
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            this.AllowUserToOrderColumns = false;
            this.AllowUserToResizeColumns = true;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.DoubleBuffered = true;
            this.MultiSelect = false;
            this.ReadOnly = true;
            this.RowHeadersVisible = false;
            this.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.ShowCellErrors = false;
            this.ShowCellToolTips = false;
            this.ShowEditingIcon = false;
            this.ShowRowErrors = false;
            this.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;

            this.BackgroundColor = Color.Gainsboro;
            this.CellBorderStyle = DataGridViewCellBorderStyle.None;

            // Without this the header colors set below would be ignored in favour of the system
            // visual style.
            this.EnableHeadersVisualStyles = false;
            ApplyColumnHeaderStyle();

            rowDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowDefaultCellStyle.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            rowDefaultCellStyle.BackColor = Color.White;
            rowDefaultCellStyle.ForeColor = Color.Black;
            rowDefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowDefaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.DefaultCellStyle = rowDefaultCellStyle;
            rowDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            rowDefaultCellStyle.Font = new Font("Segoe UI", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            rowAlternatingCellStyle.BackColor = Color.FromArgb(240, 240, 240);
            rowAlternatingCellStyle.ForeColor = Color.Black;
            rowAlternatingCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight
            ;
            rowAlternatingCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowDefaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.AlternatingRowsDefaultCellStyle = rowAlternatingCellStyle;

            // Any DataError handler replaces the grid's default error dialog; this one only writes
            // the exception to the console.
            this.DataError += listViewDataGrid_DataError;
            this.CellFormatting += ModernDataGridView_CellFormatting;
        }

        private void ModernDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            
                // Only non-null values whose column has a non-blank Format are changed; all other
                // cells keep the grid's normal formatting.
                if (e.Value != null)
                {
                    try
                    {
                        var format = e.CellStyle.Format;
                        var value = e.Value;

                        if (!string.IsNullOrWhiteSpace(format))
                        {
                            // DateTime and TimeSpan use their own ToString(format), so Format here
                            // is a plain pattern such as "yyyy-MM-dd".
                            if (value.GetType() == typeof(DateTime))
                            {
                                var date = (DateTime)Convert.ChangeType(value, typeof(DateTime));
                                var newValue = date.ToString(format);
                                e.Value = newValue;
                                e.FormattingApplied = true;
                            }
                            else if (value.GetType() == typeof(TimeSpan))
                            {
                                var time = (TimeSpan)Convert.ChangeType(value, typeof(TimeSpan));
                                var newValue = time.ToString(format);
                                e.Value = newValue;
                                e.FormattingApplied = true;
                            }
                            else
                            {
                                // Other types use Format as a composite string, so it needs a
                                // placeholder: "{0:N2}" with 3.5 gives "3.50", while "N2" alone
                                // would be returned as the literal text.
                                var newValue = String.Format(format, value);
                                e.Value = newValue;
                                e.FormattingApplied = true;
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        // A bad pattern throws before e.Value is assigned, so the cell falls back
                        // to the grid's own formatting of the original value.
                        e.FormattingApplied = false;
                    }
                }
            
        }

            /// <summary>
            /// The 22-pixel header height stays fixed because the constructor disables header
            /// height resizing before calling this.
            /// </summary>
            private void ApplyColumnHeaderStyle()
        {
            this.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.ColumnHeadersHeight = 22;
            
            columnHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeaderCellStyle.Font = new Font("Segoe UI", 8.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            columnHeaderCellStyle.BackColor = Color.White;
            columnHeaderCellStyle.ForeColor = Color.Black;
            columnHeaderCellStyle.SelectionBackColor = Color.White;
            columnHeaderCellStyle.SelectionForeColor = Color.Black;
            columnHeaderCellStyle.WrapMode = DataGridViewTriState.False;
            this.ColumnHeadersDefaultCellStyle = columnHeaderCellStyle;
        }

        /// <summary>
        /// The list's runtime type must have exactly one generic argument, as BindingList&lt;T&gt;
        /// does, or Single throws. With autoGenerateColumns false the existing columns are kept and
        /// only the data source changes.
        /// </summary>
        public void BindToPropertyDescriptedList(System.ComponentModel.IBindingList list, bool autoGenerateColumns = true)
        {
            if (autoGenerateColumns)
            {
                // A DisplayAttribute's Name, Description and Order take precedence over the
                // descriptor's display name and description; a DisplayFormatAttribute's
                // DataFormatString becomes the column Format. Properties with no Order get
                // int.MaxValue and sort after ordered ones, and OrderBy is stable, so ties keep
                // descriptor order.
                var columns = TypeDescriptor.GetProperties(list.GetType().GetGenericArguments().Single())
                                .Cast<System.ComponentModel.PropertyDescriptor>()
                                .Select(p => new
                                {
                                    Name = p.Name,
                                    HeaderText = p.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.Name ?? p.DisplayName,
                                    ToolTipText = p.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.GetDescription() ?? p.Description,
                                    Order = p.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayAttribute>().FirstOrDefault()?.GetOrder() ?? int.MaxValue,
                                    Visible = p.IsBrowsable,
                                    ReadOnly = p.IsReadOnly,
                                    Format = p.Attributes.OfType<System.ComponentModel.DataAnnotations.DisplayFormatAttribute>().FirstOrDefault()?.DataFormatString,
                                    Type = p.PropertyType
                                })
                                .OrderBy(m => m.Order)
                                .Select(m =>
                                {
                                    DataGridViewColumn column = null;

                                    // bool gets a two-state check box column and bool? a
                                    // three-state one, so null can be shown; every other type is
                                    // shown as text.
                                    if (m.Type == typeof(bool))
                                    {
                                        column = new DataGridViewCheckBoxColumn(false);
                                    }
                                    else if (m.Type == typeof(bool?))
                                    {
                                        column = new DataGridViewCheckBoxColumn(true);
                                    }
                                    else
                                    {
                                        column = new DataGridViewTextBoxColumn();
                                    }

                                    column.DataPropertyName = m.Name;
                                    column.Name = m.Name;
                                    column.HeaderText = m.HeaderText;
                                    column.ToolTipText = m.ToolTipText;
                                    column.DefaultCellStyle.Format = m.Format;
                                    column.ReadOnly = m.ReadOnly;
                                    column.Visible = m.Visible;

                                    return column;
                                });

                // The column query is lazy and runs at ToArray; clearing first replaces the
                // columns from any earlier binding.
                this.Columns.Clear();
                this.Columns.AddRange(columns.ToArray());
            }

            this.DataSource = list;

            
            
            ApplyColumnHeaderStyle();
        }
        private void listViewDataGrid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            Console.WriteLine(this.GetType().Name + " - DataGridError: " + e.Exception.ToString());
        }

        /// <summary>
        /// Nothing happens on a grid with no columns; with columns but none visible, only the final
        /// AutoResizeColumns call takes effect.
        /// </summary>
        public void AutoSizeColumnsToContent()
        {
            if (this.ColumnCount > 0)
            {
                // The rightmost visible column (highest DisplayIndex) is measured with AllCells,
                // that width is pinned as its MinimumWidth and it is switched to Fill, so it takes
                // the spare width but never shrinks below its content; the break limits this to
                // that one column.
                foreach (DataGridViewColumn column in this.Columns.Cast<DataGridViewColumn>().Where(x => x.Visible).OrderByDescending(x => x.DisplayIndex))
                {
                    if (column.Visible)
                    {
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
                        var calculatedWidth = column.Width;
                        column.MinimumWidth = calculatedWidth;

                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                        break;
                    }
                }
                this.AutoSize = true;
                this.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                this.AutoSize = false;
            }
        }
    }
}
