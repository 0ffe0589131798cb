/*
 * Binds a bar level control to parameters: one drives the bar's value and an optional second
 * drives its maximum. Each property setter moves the change subscription from the old parameter to
 * the new one and loads the current values at once. Both change handlers reload both values, so
 * the bar follows whichever parameter changes.
 */
using System.ComponentModel;
using System.Windows.Forms;
using RalvoLix.Controls;

namespace Selravo.ParameterInterface.GUI.Controls
{
  public class ParameterBarLevelControl : BarLevelControl
  {
    private Parameter _parameterBinding;
    private Parameter _parameterBindingBarMaximum;

    [Description("Parameter to bind to")]
    [Category("Data")]
    public Parameter ParameterBinding
    {
      get { return _parameterBinding; }
      set 
      {
        // Unsubscribing first stops a replaced parameter from still updating this bar.
        if (null != _parameterBinding)
        {
          _parameterBinding.NewValueEvent -= _parameterBinding_NewValueEvent;
        }
        if (null != value)
        {
          Enabled = true;
          _parameterBinding = value;
          _parameterBinding.NewValueEvent += _parameterBinding_NewValueEvent;
          LoadBoundParameterValueToControls();
        }
        else
        {
          Enabled = false;
        }
      }
    }

    void _parameterBinding_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
    {
      LoadBoundParameterValueToControls();
    }

    [Description("Bind bar maximum to parameter value")]
    [Category("Data")]
    public Parameter BarMaximumParameterBinding
    {
      get { return _parameterBindingBarMaximum; }
      set
      {
        if (null != _parameterBindingBarMaximum)
        {
          _parameterBindingBarMaximum.NewValueEvent -= _parameterBindingBarMaximum_NewValueEvent;
        }
        // Unlike the value binding, a null maximum binding leaves Enabled unchanged.
        if (null != value)
        {
          _parameterBindingBarMaximum = value;
          _parameterBindingBarMaximum.NewValueEvent += _parameterBindingBarMaximum_NewValueEvent;
          LoadBoundParameterValueToControls();
        }
      }
    }

    void _parameterBindingBarMaximum_NewValueEvent(Parameter sender, Parameter.NewValueEventArgs e)
    {
      LoadBoundParameterValueToControls();
    }

    private void LoadBoundParameterValueToControls()
    {
      if(null != _parameterBindingBarMaximum)
      {
        double __value = System.Convert.ToDouble(_parameterBindingBarMaximum.Get(""));
        BarMaximum = __value;
      }
      if (null != _parameterBinding)
      {
        double __value = System.Convert.ToDouble(_parameterBinding.Get(""));
        BarValue = __value;
      }
    }
  }
}
