/*
 * Edits an arbitrary object in a property grid, with a right-click menu for the selected row.
 * Setting ObjectToEdit binds the object, titles the window from its runtime type and expands every
 * row. Opening the menu decides which items apply to the selected property. The click handlers
 * then reset that property or fill it with a new instance through its descriptor, writing straight
 * into the bound object.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace RalvoLix.Forms
{
    public class frmConfigObjectEditor : Form
    {
        private object _objectToEdit;
        private IContainer components;
        private PropertyGrid pgObject;
        private Button btnOK;
        private ContextMenuStrip propertyGridContextMenu;
        private ToolStripMenuItem pgTmiInitObject;
        private ToolStripMenuItem pgTmiReset;
        public object ObjectToEdit
        {
            get => _objectToEdit; 
            set {
                _objectToEdit = value;
                // The value must be non-null, because its runtime type names the window: a
                // Settings instance gives "Settings - Object Editor".
                Text = _objectToEdit.GetType().Name + " - Object Editor";
                pgObject.SelectedObject = _objectToEdit;
                pgObject.ExpandAllGridItems();
            }
        }
        public frmConfigObjectEditor()
        {
            InitializeComponent();
        }
        private void propertyGridContextMenu_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                // SourceControl is the grid the menu was opened on. If no row is selected or the
                // row has no descriptor, the exception is swallowed and both items keep their
                // previous state.
                PropertyGrid propertyGrid = (PropertyGrid)((ContextMenuStrip)sender).SourceControl;
                GridItem pgItem = propertyGrid.SelectedGridItem;
                pgTmiReset.Enabled = pgItem.PropertyDescriptor.CanResetValue(propertyGrid.SelectedObject);

                // Initialize is offered only for properties that currently hold null.
                if (pgItem.Value == null)
                {
                    pgTmiInitObject.Visible = true;
                }
                else
                {
                    pgTmiInitObject.Visible = false;
                }
            }
            catch { }
        }
        private void pgTmiReset_Click(object sender, EventArgs e)
        {
            try
            {
                PropertyGrid propertyGrid = (PropertyGrid)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                GridItem pgItem = propertyGrid.SelectedGridItem;

                PropertyDescriptor propertyDescriptor = pgItem.PropertyDescriptor;
                if (propertyDescriptor.CanResetValue(propertyGrid.SelectedObject))
                {
                    propertyDescriptor.ResetValue(propertyGrid.SelectedObject);
                    pgItem.Select();
                }
            }
            catch { }
        }

        private void pgTmiInitObject_Click(object sender, EventArgs e)
        {
            try
            {
                PropertyGrid propertyGrid = (PropertyGrid)((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).SourceControl;
                GridItem pgItem = propertyGrid.SelectedGridItem;
                PropertyDescriptor propertyDescriptor = pgItem.PropertyDescriptor;
                
                // The property type needs a public parameterless constructor; otherwise the
                // exception is caught and the value stays null.
                propertyDescriptor.SetValue(propertyGrid.SelectedObject, Activator.CreateInstance(propertyDescriptor.PropertyType));
                pgItem.Select();
            }
            catch { }
        }
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu, so disposing it disposes the menu too.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConfigObjectEditor));
            this.pgObject = new System.Windows.Forms.PropertyGrid();
            this.propertyGridContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pgTmiInitObject = new System.Windows.Forms.ToolStripMenuItem();
            this.pgTmiReset = new System.Windows.Forms.ToolStripMenuItem();
            this.btnOK = new System.Windows.Forms.Button();
            this.propertyGridContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pgObject
            // 
            this.pgObject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgObject.BackColor = System.Drawing.Color.White;
            this.pgObject.ContextMenuStrip = this.propertyGridContextMenu;
            this.pgObject.Font = new System.Drawing.Font("Segoe UI Semilight", 10F);
            this.pgObject.HelpBackColor = System.Drawing.Color.White;
            this.pgObject.HelpBorderColor = System.Drawing.Color.White;
            this.pgObject.LineColor = System.Drawing.Color.LightGray;
            this.pgObject.Location = new System.Drawing.Point(0, 0);
            this.pgObject.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pgObject.Name = "pgObject";
            this.pgObject.Size = new System.Drawing.Size(539, 549);
            this.pgObject.TabIndex = 1;
            this.pgObject.ToolbarVisible = false;
            // 
            // propertyGridContextMenu
            // 
            this.propertyGridContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pgTmiInitObject,
            this.pgTmiReset});
            this.propertyGridContextMenu.Name = "propertyGridContextMenu";
            this.propertyGridContextMenu.Size = new System.Drawing.Size(166, 48);
            this.propertyGridContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.propertyGridContextMenu_Opening);
            // 
            // pgTmiInitObject
            // 
            this.pgTmiInitObject.Font = new System.Drawing.Font("Segoe UI Semibold", 9.75F, System.Drawing.FontStyle.Bold);
            this.pgTmiInitObject.Name = "pgTmiInitObject";
            this.pgTmiInitObject.Size = new System.Drawing.Size(165, 22);
            this.pgTmiInitObject.Text = "Initialize object";
            this.pgTmiInitObject.Visible = false;
            this.pgTmiInitObject.Click += new System.EventHandler(this.pgTmiInitObject_Click);
            // 
            // pgTmiReset
            // 
            this.pgTmiReset.Enabled = false;
            this.pgTmiReset.Name = "pgTmiReset";
            this.pgTmiReset.Size = new System.Drawing.Size(165, 22);
            this.pgTmiReset.Text = "Reset to default";
            this.pgTmiReset.Click += new System.EventHandler(this.pgTmiReset_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnOK.BackColor = System.Drawing.Color.LightGray;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.Location = new System.Drawing.Point(192, 555);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(154, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = false;
            // 
            // frmConfigObjectEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 588);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pgObject);
            this.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "frmConfigObjectEditor";
            this.Text = "Object Editor";
            this.propertyGridContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
