/*
 * Lets a property grid edit a value through a modal frmConfigObjectEditor dialog, then hands back
 * the same object reference, so any change has to be made to that instance in place.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RalvoLix.Forms
{
    public class ConfigObjectEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // With no editor service or a null value, no dialog opens and the value is returned as
            // it came.
            if (svc != null && value != null)
            {
                using (frmConfigObjectEditor form = new frmConfigObjectEditor())
                {
                    form.ObjectToEdit = value;
                    svc.ShowDialog(form);
                }
            }
            return value;
        }
    }
}
