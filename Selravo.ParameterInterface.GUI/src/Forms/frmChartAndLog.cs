using System.Collections.Generic;
using System.Windows.Forms;
using Selravo.ParameterInterface.GUI.Controls;

namespace Selravo.ParameterInterface.GUI.Forms
{
    /// <summary>
    /// Charting window: one ParameterMonitoringControl that takes parameters dropped from the
    /// parameter overview, or the ones handed to OpenNewChart.
    /// </summary>
    public class frmChartAndLog : Form
    {
        private readonly ParameterMonitoringControl monitoringControl;

        public frmChartAndLog()
        {
            this.Text = "Chart";
            this.Width = 800;
            this.Height = 450;
            this.monitoringControl = new ParameterMonitoringControl { Dock = DockStyle.Fill, AllowDrop = true };
            this.Controls.Add(this.monitoringControl);
            this.FormClosed += (s, e) => this.monitoringControl.Dispose();
        }

        /// <summary>
        /// Shows the given items in the chart; a null title or x-axis format keeps the control's own.
        /// </summary>
        public void OpenNewChart(List<ParameterMonitoringControl.ParameterMonitoringItem> monitoringItems, string chartTitle, string xAxisLabelFormat)
        {
            if (chartTitle != null)
            {
                this.monitoringControl.ChartTitle = chartTitle;
                this.Text = chartTitle;
            }
            if (xAxisLabelFormat != null)
            {
                this.monitoringControl.XAxisLabelFormat = xAxisLabelFormat;
            }
            foreach (var item in monitoringItems)
            {
                this.monitoringControl.AddMonitoringItem(item);
            }
        }
    }
}
