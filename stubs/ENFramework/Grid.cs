// Stand-in for the host client framework: only what the add-in calls, and what a host needs to raise its events.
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
}
