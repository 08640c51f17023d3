// Empty stand-ins for the DevExpress types that the script declares: no registry here serves DevExpress.
namespace DevExpress.XtraEditors
{
	public class SplitterControl { }
	public class PanelControl { }
}
namespace DevExpress.XtraBars
{
	public class BarDockControl { }
	public class BarButtonItem { }
	public class BarSubItem { }
}
namespace DevExpress.XtraBars.Controls
{
	public class DockedBarControl { }
}
namespace DevExpress.Utils.Frames
{
	public class NotePanel { }
}
namespace DevExpress.XtraGrid.Columns { }
namespace DevExpress.XtraGrid.Views.Grid { }
namespace DevExpress.XtraVerticalGrid { }
namespace DevExpress.XtraTabbedMdi { }
