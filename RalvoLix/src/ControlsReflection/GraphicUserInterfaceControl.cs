/*
 * Loads an XML file from under the application startup path into an InterfaceConfiguration, picks
 * the ChangeSet with a given name and uses reflection to set properties on a form and its named
 * child controls. Control flows from ApplyResourceConfiguration or ApplyBranding into a shared
 * loader, then ApplyChangeSetToForm, ChangeSet.ApplyPropertiesToControls, InterfaceFormChanges
 * (matched by form name), InterfaceControlChanges (found by Controls.Find) and finally
 * HelperFunctions.setValueToProperty. Each Property converts its text into a typed value using its
 * type attribute. The last loaded configurations are kept in two static fields shared by all
 * forms.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RalvoLix.Abstract;
using System.Reflection;
using MelroVel;
using System.Xml.Serialization;
using System.IO;

namespace RalvoLix.ControlsReflection
{
    /// <summary>
    /// Both public entry points use the same private loader and differ only in file path and the
    /// static field they store into.
    /// </summary>
    public class GraphicUserInterfaceControl
    {
        /// <summary>
        /// Overwritten by each ApplyBranding call, even with null when the file is missing or
        /// deserialization fails.
        /// </summary>
        public static InterfaceConfiguration BrandingConfig;
        /// <summary>
        /// Overwritten by each ApplyResourceConfiguration call in the same way.
        /// </summary>
        public static InterfaceConfiguration ResourceConfig;
        /// <summary>
        /// Load configuration (resources and branding) from an XML file and apply it to form and its child controls
        /// Call in form constructor after Interface.InitializeComponent();
        /// </summary>
        /// <param name="guiForm"></param>
        /// <param name="changeset"></param>
        /// <returns></returns>
        public static InterfaceConfiguration ApplyResourceConfiguration(Form guiForm, String changeset = "default")
        {
            // The path is built by plain concatenation, e.g. a startup path of C:\App gives
            // C:\App\Resources\Configuration.xml.
            ResourceConfig = ApplyReflectionXMLFileToForm(
                Application.StartupPath + @"\Resources\Configuration.xml",
                guiForm, changeset);

            return ResourceConfig;
        }

        public static InterfaceConfiguration ApplyBranding(Form guiForm, String changeset = "default")
        {
            BrandingConfig = ApplyReflectionXMLFileToForm(
                Application.StartupPath + @"\Branding\Branding.xml", 
                guiForm, changeset);

            return BrandingConfig;
        }

        /// <summary>
        /// Internally used to read the configuration file and apply it to the given form. Also has error handling.
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="guiForm"></param>
        /// <param name="changeset"></param>
        /// <returns></returns>
        private static InterfaceConfiguration ApplyReflectionXMLFileToForm(
            String filePath,
            Form guiForm, String changeset = "default")
        {
            // Stays null when the file does not exist or deserialization throws, so callers and
            // the static fields receive null then.
            InterfaceConfiguration result = null;
            // See if the file exists
            if (File.Exists(filePath))
            {
                // Opened before the try so the finally can close it; an exception from this
                // constructor is not caught here.
                StreamReader sr = new StreamReader(filePath);

                try
                {
                    // Deserializes the config file into the class hierarchy
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(InterfaceConfiguration));
                    result = (InterfaceConfiguration)xmlSerializer.Deserialize(sr);
                    // If applying throws, result already holds the deserialized configuration and
                    // is still returned after the message box.
                    result.ApplyChangeSetToForm(changeset, guiForm);
                }
                catch (Exception e)
                {
                    // Failures are shown to the user in a modal error box with the exception text
                    // instead of being rethrown.
                    MessageBox.Show("Fout tijdens het schrijven van configuratie voor programeren!" + Environment.NewLine + e.Message, "Fout", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // Runs on success and on failure, releasing the file handle.
                    sr.Close();
                }
            }
            return result;
        }
    }

    /// <summary>
    /// Maps the root element Configuration, whose repeated ChangeSet children fill changeSets.
    /// </summary>
    [Serializable()]
    [XmlType(AnonymousType = true)]
    [XmlRoot("Configuration", IsNullable = false)]
    public class InterfaceConfiguration
    {
        /// <summary>
        /// Without a wrapper element, each ChangeSet element becomes one array entry in document
        /// order.
        /// </summary>
        [XmlElement("ChangeSet", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public ChangeSet[] changeSets
        {
            get;
            set;
        }

        public InterfaceConfiguration() { }

        public InterfaceConfiguration(ChangeSet[] changes)
        {
            changeSets = changes;
        }

        /// <summary>
        /// Apply the resource changeset to the Windows Form
        /// </summary>
        /// <param name="changeSetName"></param>
        /// <param name="form"></param>
        /// <returns></returns>
        public ChangeSet ApplyChangeSetToForm(
            String changeSetName,
            Form form)
        {
            // A name with no match returns null and changes nothing on the form.
            ChangeSet output = this.GetChangeSetByName(changeSetName);
            if (output != null)
            {
                output.ApplyPropertiesToControls(form);
                return output;
            }
            else
                return null;
        }

        /// <summary>
        /// Get ChangeSet By name or default
        /// </summary>
        /// <param name="changeSetName"></param>
        /// <returns></returns>
        public ChangeSet GetChangeSetByName(String changeSetName = "default")
        {
            // Names are compared exactly and case-sensitively; when names repeat, the first one in
            // document order wins.
            foreach (ChangeSet c in changeSets)
            {
                if (c.Name == changeSetName)
                    return c;
            }

            return null;
        }

        /// <summary>
        /// Apply ChangeSet directly to Form
        /// </summary>
        /// <param name="set"></param>
        /// <param name="form"></param>
        public void ApplyChangeSetToForm(ChangeSet set, Form form)
        {
            // Unlike the name-based overload, this skips the lookup and has no null check on set.
            set.ApplyPropertiesToControls(form);
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class ChangeSet
    {
        [XmlAttribute("name")]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// Type and displayname are only stored; none of the methods here read them.
        /// </summary>
        [XmlAttribute("type")]
        public String Type
        {
            get;
            set;
        }

        [XmlAttribute("displayname")]
        public String displayname
        {
            get;
            set;
        }

        [XmlElement("Form", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InterfaceFormChanges[] formChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Property elements placed directly under ChangeSet; they are only returned by
        /// GetGlobalProperty and are not applied to any control.
        /// </summary>
        [XmlElement("Property", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public Property[] GlobalProperties
        {
            get;
            set;
        }

        public ChangeSet() { }

        public ChangeSet(String name, InterfaceFormChanges[] formChanges)
        {
            this.Name = name;
            this.formChanges = formChanges;
        }

        /// <summary>
        /// Retreive global variable by name
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public Property GetGlobalProperty(String propertyName)
        {
            // Null when the XML has no such elements, in which case the lookup returns null.
            if (GlobalProperties != null)
            {
                foreach (Property c in GlobalProperties)
                {
                    if (c.Name == propertyName)
                        return c;
                }
            }

            return null;
        }

        /// <summary>
        /// Change form changes based on form name
        /// </summary>
        /// <param name="formName"></param>
        /// <returns></returns>
        public InterfaceFormChanges GetInterfaceFormChanges(String formName)
        {
            if (formChanges != null)
            {
                foreach (InterfaceFormChanges ifc in formChanges)
                {
                    if (ifc.Name == formName)
                        return ifc;
                }
            }
            return null;
        }

        /// <summary>
        /// Apply properties to each property of the form and childcontrols of the form
        /// </summary>
        /// <param name="form"></param>
        public void ApplyPropertiesToControls(Form form)
        {
            // A change set without Form elements applies nothing.
            if (this.formChanges == null)
                return;

            // Every entry whose name matches is applied in order, so a later entry for the same
            // form can overwrite properties set by an earlier one.
            foreach (InterfaceFormChanges c in this.formChanges)
            {
                // Entries are matched against the form's Name property by exact comparison.
                if ((c != null || !string.IsNullOrEmpty(c.Name)) && (form.Name == c.Name))
                {
                    c.ApplyChangesToFormAndChildControls(form);
                }
            }
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class InterfaceFormChanges
    {
        [XmlAttribute("name")]
        public String Name
        {
            get;
            set;
        }

        /// <summary>
        /// Property elements target the form itself, Control elements target child controls, and
        /// CustomProperty elements are only looked up through GetCustomProperty.
        /// </summary>
        [XmlElement("Property", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public Property[] propertyChanges
        {
            get;
            set;
        }

        [XmlElement("Control", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public InterfaceControlChanges[] childControlChanges
        {
            get;
            set;
        }

        [XmlElement("CustomProperty", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public Property[] GlobalProperties
        {
            get;
            set;
        }

        public InterfaceFormChanges() { }

        public InterfaceFormChanges(String formName,
            Property[] propertyChanges,
            InterfaceControlChanges[] childControlChanges)
        {
            this.Name = formName;
            this.propertyChanges = propertyChanges;
            this.childControlChanges = childControlChanges;
        }

        /// <summary>
        /// Update the from properties and child controls using reflection
        /// </summary>
        /// <param name="form"></param>
        public void ApplyChangesToFormAndChildControls (Form form)
        {
            // Apply Form Propertys
            if (this.propertyChanges != null)
            {
                // Entries run in document order, so a later entry for the same property wins.
                foreach (Property c in this.propertyChanges)
                {
                    // Reading Value performs the text-to-type conversion on first access; entries
                    // whose value comes out null are skipped rather than assigned.
                    if (c.Value != null)
                    {
                        // Uses the form's runtime type; a name with no public property gives a
                        // null PropertyInfo, and the helper then throws, stopping the remaining
                        // changes.
                        PropertyInfo pI = form.GetType().GetProperty(c.Name);
                        HelperFunctions.setValueToProperty(form, pI, c.Value);
                    }
                }
            }

            // Apply PropertyChanges For child controls
            if (this.childControlChanges != null)
            {
                foreach (InterfaceControlChanges i in this.childControlChanges)
                {
                    if (i != null || !string.IsNullOrEmpty(i.Name))
                    {
                        // Find Control
                        Control[] controls = form.Controls.Find(i.Name, true);
                        // Only apply control if control is found in form
                        if (controls.Length > 0)
                            i.ApplyPropertiesChangesToControl(controls[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Retreive a custom property 
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public Property GetCustomProperty(String propertyName)
        {
            // Null when the XML has no CustomProperty elements, in which case the lookup returns
            // null.
            if (GlobalProperties != null)
            {
                foreach (Property c in GlobalProperties)
                {
                    if (c.Name == propertyName)
                        return c;
                }
            }

            return null;
        }
    }

    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class InterfaceControlChanges
    {
        [XmlAttribute("name")]
        public String Name
        {
            get;
            set;
        }

        [XmlElement("Property", Form = System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public Property[] propertyChanges
        {
            get;
            set;
        }

        public InterfaceControlChanges() { }

        public InterfaceControlChanges(String name,
             Property[] propertyChanges)
        {
            this.Name = name;
            this.propertyChanges = propertyChanges;
        }

        /// <summary>
        /// Use reflection to update properties on the given control
        /// </summary>
        /// <param name="control"></param>
        public void ApplyPropertiesChangesToControl(Control control)
        {
            foreach (Property property in this.propertyChanges)
            {
                if (property.Value != null)
                {
                    // The control's runtime type is used, so properties declared on derived
                    // control classes can be set too.
                    PropertyInfo pI = control.GetType().GetProperty(property.Name);
                   HelperFunctions.setValueToProperty(control, pI, property.Value);
                }
            }
        }
    }

    [XmlType(AnonymousType = true)]
    [Serializable]
    public class Property
    {
        /// <summary>
        /// A Property maps a name attribute, a type attribute holding a .NET type name and text
        /// content holding the raw value.
        /// </summary>
        [XmlAttribute("name")]
        public String Name
        {
            get;
            set;
        }

        [XmlAttribute("type")]
        public String Type
        {
            get;
            set;
        }

        /// <summary>
        /// Raw propertyvalue
        /// </summary>
        [XmlText]
        public String Text
        {
            get;
            set;
        }
        /// <summary>
        /// Value of the Text based on the type attribute
        /// </summary>
        [XmlIgnore]
        public Object Value
        {
            get
            {
                if (this._value == null)
                {
                    // Converted once and cached; e.g. type System.Int32 with text 12 yields the
                    // boxed integer 12, and System.String keeps the text unchanged.
                    this._value = Convert.ChangeType(Text, System.Type.GetType(this.Type));
                }
                return this._value;
            }
            private set
            {
                this._value = value;
            }
        }

        /// <summary>
        /// Cache for Value; null means no conversion has happened yet or the conversion produced
        /// null.
        /// </summary>
        private Object _value;

        public Property()
        {

        }

        /// <summary>
        /// Builds an entry from a live value: Text from ToString, Type from the runtime type's full
        /// name, and Value preset so no conversion is needed later.
        /// </summary>
        public Property(String name, Object value)
        {
            this.Name = name;
            this.Text = value.ToString();
            this.Type = value.GetType().ToString();
            this.Value = value;
        }
    }

    /// <summary>
    /// Decides how a converted value is assigned, depending on the target property's type.
    /// </summary>
    class HelperFunctions
    {
        /// <summary>
        /// Function translates string value to type compability value of the propertyinfo and set it to the object
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyInfo"></param>
        /// <param name="value"></param>
        public static void setValueToProperty (Object obj, PropertyInfo propertyInfo, Object value)
        {
            // For Image and Icon properties the value is treated as a file path and loaded from
            // disk, so the entry's type must be System.String for the cast to succeed.
            if (propertyInfo.PropertyType == typeof(System.Drawing.Image))
            {
                propertyInfo.SetValue(obj, System.Drawing.Image.FromFile((string)value), null);
            }
            else if (propertyInfo.PropertyType == typeof(System.Drawing.Icon))
            {
                propertyInfo.SetValue(obj, new System.Drawing.Icon((string)value), null);
            }
            else
            {
                // Any other value is assigned as is, so its type must already be assignable to the
                // property, or SetValue throws.
                propertyInfo.SetValue(obj, value, null);
            }
        }
    }
}
