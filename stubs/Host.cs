// Stand-in for the host program: its form, group list and script engine, doing no more than the
// script calls, on a SQLite database.
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using SeltaVo.mySHOP.Forms;
using SeltaVo.XmlForm;

namespace SeltaVo.mySHOP
{
	public class PublicDefine { }

	public static class Host
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.Run(Open(args.Length>0?args[0]:"pos.db"));
		}

		// Builds the screen on the database file and joins a new M310202 to it by name, as the
		// script engine does. 保存 writes nothing: the host's save is not rebuilt.
		public static BaseSingleForm Open(string file)
		{
			var form=new BaseSingleForm(file);
			form.ExecuteSQL(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,"src","schema.sql")));
			var list=new RsListView{Connection=form.Connection,Dock=DockStyle.Left};
			var bar=new ToolStrip();
			form.Controls.Add(list);
			form.Controls.Add(bar);
			object script=new SeltaVo.myShop.Script.M310202();
			script.GetType().GetField("myForm",BindingFlags.Instance|BindingFlags.NonPublic).SetValue(script,form);
			script.GetType().GetField("rsListView_61",BindingFlags.Instance|BindingFlags.NonPublic).SetValue(script,list);
			form.Load+=Handler<EventHandler>(script,"OnAfterFormLoad");
			list.EditValueChanged+=Handler<EventHandler<EditValueChangedEventArgs>>(script,"rsListView_61_OnEditValueChanged");
			bar.Items.Add("新POS参数组",null,Handler<EventHandler>(script,"btnCustom1_OnButtonClick"));
			bar.Items.Add("补充新的参数",null,Handler<EventHandler>(script,"btnCustom2_OnButtonClick"));
			bar.Items.Add("保存",null,Handler<EventHandler>(script,"OnAfterSave"));
			list.BuildList("");
			return form;
		}

		static T Handler<T>(object script,string method) where T : Delegate
		{
			return (T)Delegate.CreateDelegate(typeof(T),script,method);
		}
	}
}

namespace SeltaVo.mySHOP.Data
{
	public class DataAccess { }
}

namespace SeltaVo.mySHOP.Functions { }

namespace SeltaVo.mySHOP.Forms
{
	// The form: the database connection, detail grid 1 and its table.
	public class BaseSingleForm : Form
	{
		public SqliteConnection Connection;
		public DetailTable DetailTable1;
		private DataGridView grid1=new DataGridView{Dock=DockStyle.Fill};

		public BaseSingleForm(string file)
		{
			Text="POS参数组";
			Width=800;
			Height=500;
			Connection=new SqliteConnection("Data Source="+file);
			Connection.Open();
			Controls.Add(grid1);
		}

		// Fills DetailTable1 from sql; after the first fill its columns, with their defaults, stay.
		public void ReOpenDetail1(string sql)
		{
			if (DetailTable1==null) DetailTable1=new DetailTable();
			// Mono's grid shows a refilled table only when bound to it again.
			grid1.DataSource=null;
			DetailTable1.Clear();
			new SqliteDataAdapter(sql,Connection).Fill(DetailTable1);
			grid1.DataSource=DetailTable1;
		}

		public object GetSQLValue(string sql)
		{
			return new SqliteCommand(sql,Connection).ExecuteScalar();
		}

		public void ExecuteSQL(string sql)
		{
			new SqliteCommand(sql,Connection).ExecuteNonQuery();
		}

		// A modal dialog with a text box: OK gives its text, Cancel "".
		public string ShowAskDialog(string title,string prompt)
		{
			var dialog=new Form{Text=title};
			var box=new TextBox{Dock=DockStyle.Top};
			var ok=new Button{Text="OK",DialogResult=DialogResult.OK,Dock=DockStyle.Bottom};
			var cancel=new Button{Text="Cancel",DialogResult=DialogResult.Cancel,Dock=DockStyle.Bottom};
			dialog.Controls.AddRange(new Control[]{box,new Label{Text=prompt,Dock=DockStyle.Top},ok,cancel});
			dialog.AcceptButton=ok;
			dialog.CancelButton=cancel;
			return dialog.ShowDialog(this)==DialogResult.OK?box.Text:"";
		}
	}

	public class DetailTable : DataTable
	{
		public DataColumnCollection Fields { get { return Columns; } }
	}
}

namespace SeltaVo.XmlForm
{
	public class XmlPanel { }
	public class RsGrid { }

	public class EditValueChangedEventArgs : EventArgs
	{
		public string EditValue;
	}

	// The group list: PosGroup's rows, PosGroupID the key; building it picks the first group.
	public class RsListView : ListBox
	{
		public SqliteConnection Connection;
		public event EventHandler<EditValueChangedEventArgs> EditValueChanged;

		public string EditValue { get { return SelectedValue==null?"":SelectedValue.ToString(); } }

		public void BuildList(string filter)
		{
			var table=new DataTable();
			new SqliteDataAdapter("select PosGroupID,PosGroupName from PosGroup order by PosGroupID",Connection).Fill(table);
			DisplayMember="PosGroupName";
			ValueMember="PosGroupID";
			DataSource=table;
		}

		protected override void OnSelectedValueChanged(EventArgs e)
		{
			base.OnSelectedValueChanged(e);
			if (EditValueChanged!=null) EditValueChanged(this,new EditValueChangedEventArgs{EditValue=EditValue});
		}
	}
}
