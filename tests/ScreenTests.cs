/*
 * Each test opens the screen through Host.Open on a temporary SQLite file, drives it the way a
 * user would through the group list and the toolbar buttons, and then checks the grid,
 * DetailTable1 or the database. The helpers find controls by their type and buttons by their text.
 * Answer has to be armed before a Click that opens the name dialog, because that dialog is modal
 * and Click does not return until it closes.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SeltaVo.mySHOP;
using SeltaVo.mySHOP.Forms;
using SeltaVo.XmlForm;
using Xunit;

// The screen's jobs, each on a fresh database, through Host.Open as the program starts.
public class ScreenTests
{
	/// <summary>
	/// Tax and Tip, with values 0 and 5, are the defaults that a new group is expected to copy
	/// ("1=0,2=5").
	/// </summary>
	const string Params="insert into PosParams values (1,'Tax','0',1,''),(2,'Tip','5',1,'');";
	const string Groups="insert into PosGroup values (1,'A'),(2,'B');insert into PosGroupParams values (1,1,'9'),(2,2,'7');";

	static BaseSingleForm Open(string seed)
	{
		string file=Path.GetTempFileName();
		// The first open runs the schema and takes the seed. The second open builds the list and
		// the form load again, so they read the seeded rows.
		Host.Open(file).ExecuteSQL(seed);
		var form=Host.Open(file);
		form.Show();
		return form;
	}

	static RsListView List(Form form)
	{
		return form.Controls.OfType<RsListView>().Single();
	}

	static void Click(Form form,string text)
	{
		form.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i=>i.Text==text).PerformClick();
	}

	// paramid=paramvalue of each row that the grid shows.
	static string Grid(Form form)
	{
		var rows=form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Where(r=>!r.IsNewRow);
		return string.Join(",",rows.Select(r=>r.Cells["paramid"].Value+"="+r.Cells["paramvalue"].Value));
	}

	// Answers the name dialog once it is open, as a user would.
	static void Answer(string name,bool ok)
	{
		// A Windows Forms timer ticks on the UI thread, so it still runs inside ShowDialog's modal
		// loop while Click is blocked.
		var timer=new Timer{Interval=50};
		timer.Tick+=(s,e)=>
		{
			// The main form is shown without being modal, so the only modal form is the name
			// dialog; until it opens, each tick returns early.
			var dialog=Application.OpenForms.Cast<Form>().LastOrDefault(f=>f.Modal);
			if (dialog==null) return;
			timer.Stop();
			dialog.Controls.OfType<TextBox>().Single().Text=name;
			((Button)(ok?dialog.AcceptButton:dialog.CancelButton)).PerformClick();
		};
		timer.Start();
	}

	[Fact]
	public void OpenShowsFirstGroup()
	{
		using (var form=Open(Params+Groups))
		{
			Assert.Equal("1",List(form).EditValue);
			Assert.Equal("1=9",Grid(form));
			Assert.Equal("Tax",form.DetailTable1.Rows[0]["ParamName"]);
			Assert.Equal("1",form.DetailTable1.NewRow()["posgroupid"].ToString());
		}
	}

	[Fact]
	public void PickGroupShowsItsParametersAndFeedsNewRows()
	{
		using (var form=Open(Params+Groups))
		{
			List(form).SelectedIndex=1;
			Assert.Equal("2=7",Grid(form));
			Assert.Equal("2",form.DetailTable1.NewRow()["posgroupid"].ToString());
		}
	}

	// Cancel and an empty name add nothing, so the named group is the third.
	[Fact]
	public void NewGroupTakesNextIdAndDefaults()
	{
		using (var form=Open(Params+Groups))
		{
			Answer("X",false);
			Click(form,"新POS参数组");
			Answer("",true);
			Click(form,"新POS参数组");
			Answer("O'Neil",true);
			Click(form,"新POS参数组");
			Assert.Equal("O'Neil",form.GetSQLValue("select PosGroupName from PosGroup where PosGroupID=3"));
			Assert.Equal("1=0,2=5",form.GetSQLValue("select group_concat(paramid||'='||paramvalue) from PosGroupParams where posgroupid=3"));
			Assert.Equal(3,List(form).Items.Count);
		}
	}

	[Fact]
	public void AddNewParametersKeepsValues()
	{
		using (var form=Open(Params+Groups))
		{
			Click(form,"补充新的参数");
			// Group 1 keeps 9 for parameter 1 and gains parameter 2 with its default of 5.
			Assert.Equal("1=9,2=5",Grid(form));
		}
	}

	[Fact]
	public void SaveReloadsGrid()
	{
		using (var form=Open(Params+Groups))
		{
			form.ExecuteSQL("update PosGroupParams set paramvalue='3' where posgroupid=1");
			Click(form,"保存");
			Assert.Equal("1=3",Grid(form));
		}
	}

	// No group at all: nothing loads, 补充新的参数 and 保存 do nothing, and the first new group gets id 1.
	[Fact]
	public void EmptyGroupTable()
	{
		using (var form=Open(Params))
		{
			Click(form,"补充新的参数");
			Click(form,"保存");
			Assert.Null(form.DetailTable1);
			// SQLite's count comes back as a long, hence 0L.
			Assert.Equal(0L,form.GetSQLValue("select count(*) from PosGroupParams"));
			Answer("A",true);
			Click(form,"新POS参数组");
			Assert.Equal("1",List(form).EditValue);
			Assert.Equal("1=0,2=5",Grid(form));
		}
	}
}
