// Stand-in for the host client framework: only what the add-in calls, and what a host needs to raise its events.
using System.Collections.Generic;
using LanveTec.ENStandard;
using LanveTec.ENStandard.Grid;

namespace LanveTec.ENStandard.Grid
{
    public interface IPropertyGridFieldControl
    {
        void RefreshData();
    }

    /// <summary>The grid that shows a field; the stand-in shows nothing, so there is nothing to redraw.</summary>
    public class PropertyGridFieldControl : IPropertyGridFieldControl
    {
        public void RefreshData()
        {
        }
    }

    public class GridValue
    {
        public PropertyType PropertyType { get; set; }
    }
}

// In the root namespace, which the add-in searches before its using lines: System.Windows.Forms has a DataGridCell too.
namespace LanveTec
{
    public class DataGridCell : GridValue
    {
        public DataGridCell()
        {
            this.Configuration = new PropertyConfiguration();
            this.PropertyValues = new List<PropertyValue>();
        }

        public PropertyConfiguration Configuration { get; private set; }
        public List<PropertyValue> PropertyValues { get; private set; }
    }
}
