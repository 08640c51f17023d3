/*
 * Script for a form that edits parameter values for each POS parameter group. A list view selects
 * a group, and its id does two things: it reloads the detail grid with that group's rows from
 * PosGroupParams joined to PosParams, and it becomes the default posgroupid for new detail rows.
 * OldEditValue holds the last loaded group, so the grid is queried again only when the selection
 * changes, and it is reloaded again after each save. Two custom buttons write directly to the
 * database: one creates a new group seeded with every parameter, and the other adds any parameters
 * the selected group lacks.
 */
using System;
using System.Data;
using System.Web;
using System.Windows.Forms;
using SeltaVo.mySHOP.Forms;
using SeltaVo.mySHOP.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraBars;
using DevExpress.XtraTabbedMdi;
using SeltaVo.mySHOP;
using SeltaVo.mySHOP.Functions;
using SeltaVo.XmlForm;

namespace SeltaVo.myShop.Script
{
	public class M310202
	{
		private BaseSingleForm myForm;
		private PublicDefine myValue;
		private DataAccess myDB;

		private SplitterControl splitter1;
		private Panel panelSheet;
		private Panel panelGrid1;
		private XmlPanel xmlPanelMain;
		private RsGrid RsGrid;
		private SplitterControl splitter;
		private XmlPanel xmlPanel;
		private XmlPanel xmlLeftPanel;
		private SplitterControl splitter_61;
		private PanelControl panel_61;
		private RsListView rsListView_61;
		private PanelControl panel_62;
		private Label label_61;
		private SplitterControl splitter2;
		private Panel panelDetail2;
		private TextBox FocuseBox;
		private DevExpress.Utils.Frames.NotePanel notePanel;
		private DevExpress.XtraBars.BarDockControl BarDockControl;
		private BarButtonItem btnFunc;
		private BarButtonItem btnNew;
		private BarButtonItem btnDelete;
		private BarButtonItem btnUndo;
		private BarButtonItem btnUndoAll;
		private BarButtonItem btnSave;
		private BarButtonItem btnFilter;
		private BarButtonItem btnExport;
		private BarButtonItem btnPrint;
		private BarButtonItem btnQuickPrint;
		private BarButtonItem btnPrintSet;
		private BarButtonItem btnClose;
		private BarButtonItem btnViewLog;
		private BarButtonItem btnBatchModify;
		private BarButtonItem btnDataImport;
		private BarButtonItem btnQuickInput;
		private BarButtonItem btnQuickModify;
		private BarSubItem btnCopy;
		private BarButtonItem btnPaste;
		private BarButtonItem btnCustom1;
		private BarButtonItem btnCustom2;
		private DevExpress.XtraBars.Controls.DockedBarControl DockedBarControl;

		/// <summary>
		/// Id of the group whose rows are in the detail grid. Empty means nothing has been loaded
		/// yet.
		/// </summary>
		private string OldEditValue="";
		// 主窗口加载完后触发
		private void OnAfterFormLoad(Object sender, EventArgs e)
		{
			// An empty value means no group is selected, so nothing is loaded.
			if (rsListView_61.EditValue=="") return;
			// The default is set before the equality check, so new rows get the current group even
			// when the grid is not reloaded.
			if (myForm.DetailTable1!=null) myForm.DetailTable1.Fields["posgroupid"].DefaultValue=rsListView_61.EditValue;
			// Skips a second query when the same group is already shown.
			if (OldEditValue==rsListView_61.EditValue) return;
			OldEditValue=rsListView_61.EditValue;
			// The id is concatenated unquoted as a numeric literal, and rows are ordered by
			// paramid.
			String sql="select a.posgroupid,a.paramid,b.ParamName,b.ParamOption,b.ModifyFlag,b.Notes,a.paramvalue from PosGroupParams a,PosParams b where a.paramid=b.paramid  and posgroupid= "+rsListView_61.EditValue+" order by a.paramid";
			myForm.ReOpenDetail1(sql);
		}
		// 每次执行“保存”动作后触发
		private void OnAfterSave(Object sender, EventArgs e)
		{
			// No group has been loaded yet, so there is nothing to refresh.
			if (OldEditValue=="") return;
			String sql="select a.posgroupid,a.paramid,b.ParamName,b.ParamOption,b.ModifyFlag,b.Notes,a.paramvalue from PosGroupParams a,PosParams b where a.paramid=b.paramid  and posgroupid= "+OldEditValue+" order by a.paramid";
			myForm.ReOpenDetail1(sql);
		}



		// rsListView_61的EditValueChanged事件响应程序
		private void rsListView_61_OnEditValueChanged(object sender,EditValueChangedEventArgs e)
		{
			// Same steps as OnAfterFormLoad, but it uses the event's new value instead of reading
			// the list view.
			if (e.EditValue=="") return;
			if (myForm.DetailTable1!=null) myForm.DetailTable1.Fields["posgroupid"].DefaultValue=e.EditValue;
			if (OldEditValue==e.EditValue) return;
			OldEditValue=e.EditValue;
			String sql="select a.posgroupid,a.paramid,b.ParamName,b.ParamOption,b.ModifyFlag,b.Notes,a.paramvalue from PosGroupParams a,PosParams b where a.paramid=b.paramid  and posgroupid= "+e.EditValue+" order by a.paramid";
			myForm.ReOpenDetail1(sql);
		}

		// 建立新的POS参数组
		private void btnCustom1_OnButtonClick(object sender, System.EventArgs e)
		{
			String posgroupname=myForm.ShowAskDialog("新POS参数组","新POS参数组名称");
			// An empty name cancels the dialog without creating anything.
			if (posgroupname=="") return;
			object maxID=myForm.GetSQLValue("select max(PosGroupID) from PosGroup");
			// An empty PosGroup table makes max() return DBNull, so the first group gets id 1. If
			// the max is 7, the new id is 8.
			if (Convert.IsDBNull(maxID))  maxID=0;
			int groupID=Convert.ToInt32(maxID);
			groupID=groupID+1;
			// Single quotes are doubled so a name with an apostrophe stays one SQL string literal.
			String strSQL="insert into PosGroup (PosGroupID,PosGroupName) values ("+groupID.ToString()+",'"+(posgroupname==null?null:posgroupname.Replace("'","''"))+"')";
			myForm.ExecuteSQL(strSQL);
			// Seeds the new group with every parameter, using ParamOption as its starting value.
			strSQL="insert into PosGroupParams (posgroupid,paramid,paramvalue)  select "+groupID.ToString()+",paramid,ParamOption from PosParams  where paramid not in (select paramid from PosGroupParams  where posgroupid="+groupID.ToString()+")";
			myForm.ExecuteSQL(strSQL);
			// Rebuilds the list so the new group shows up.
			this.rsListView_61.BuildList("");
		}

		// 补充新的参数
		private void btnCustom2_OnButtonClick(object sender, System.EventArgs e)
		{
			if (rsListView_61.EditValue=="") return;
			// Inserts only parameters absent for this group, so existing values stay untouched and
			// a repeat click adds nothing.
			String strSQL="insert into PosGroupParams (posgroupid,paramid,paramvalue)  select "+rsListView_61.EditValue+",paramid,ParamOption from PosParams  where paramid not in (select paramid from PosGroupParams  where posgroupid="+rsListView_61.EditValue+")";
			myForm.ExecuteSQL(strSQL);
			strSQL="select a.posgroupid,a.paramid,b.ParamName,b.ParamOption,b.ModifyFlag,b.Notes,a.paramvalue from PosGroupParams a,PosParams b where a.paramid=b.paramid  and posgroupid= "+rsListView_61.EditValue+" order by a.paramid";
			// Reloads directly. OldEditValue stays valid because the group has not changed.
			myForm.ReOpenDetail1(strSQL);
		}
	}
}
