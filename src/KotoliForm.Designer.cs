using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Sgry.Azuki;
using Sgry.Azuki.Highlighter;

namespace Kotoli
{
	/// <summary>
	/// Kototli のテキストエディタ部分を管理するクラス
	/// </summary>
	internal class KotoliForm : System.Windows.Forms.Form
	{
		System.Windows.Forms.MainMenu	mainMenu;
		
		System.Windows.Forms.MenuItem	miFile;
		/// <summary>
		/// 新規ファイル作成用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miFileNew;
		/// <summary>
		/// 新規フォルダ作業用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miFileNewFolder;
		/// <summary>
		/// ファイルセーブ用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miFileSave;

		// splitter
		System.Windows.Forms.MenuItem	miFileSep1;

		/// <summary>
		/// アプリケーション終了用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miFileExit;

		System.Windows.Forms.MenuItem	miEdit;
		/// <summary>
		/// エディタ内の undo 用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditUndo;
		/// <summary>
		/// エディタ内の redo 用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditRedo;

		// splitter
		System.Windows.Forms.MenuItem	miEditSep1;

		/// <summary>
		/// エディタ内の cut 用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditCut;
		/// <summary>
		/// エディタ内の copy 用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditCopy;
		/// <summary>
		/// エディタ内の paste 用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditPaste;
		/// <summary>
		/// エディタ内の全選択用ボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditSelectall;

		// splitter
		System.Windows.Forms.MenuItem	miEditSep2;


		/// <summary>
		/// 検索用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditFind;

		// splitter
		System.Windows.Forms.MenuItem	miEditSep3;

		/// <summary>
		/// エディタ内に現在の時間を挿入する用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miEditInsertdate;

		System.Windows.Forms.MenuItem	miTool;
		
		/// <summary>
		/// オプションの設定を管理する用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miToolOption;

		/// <summary>
		/// 表示方法を管理する用のメニュー
		/// </summary>
		System.Windows.Forms.MenuItem	miView;

		//	auto layout
		public System.Windows.Forms.MenuItem	miViewAutoLayout;
		//	word-wrap
		public System.Windows.Forms.MenuItem	miWordWrap;
		
		/// <summary>
		/// browserView と editor エリアを切り替える用のボタン
		/// </summary>
		System.Windows.Forms.MenuItem	miToggleScreen;
		/// <summary>
		/// browserView の配置を左と上で切り替える
		/// </summary>
		System.Windows.Forms.MenuItem	miToggleLayout;
		
		/// <summary>
		/// ヘルプメニュー
		/// </summary>
		System.Windows.Forms.MenuItem	miHelp;
		/// <summary>
		/// アプリケーションのバージョン情報を表示
		/// </summary>
		System.Windows.Forms.MenuItem	miHelpAbout;

		System.Windows.Forms.ContextMenu	cmMenu;
		System.Windows.Forms.MenuItem	cmCut;
		System.Windows.Forms.MenuItem	cmCopy;
		System.Windows.Forms.MenuItem	cmPaste;
		System.Windows.Forms.MenuItem	cmSelectall;

		// splitter
		System.Windows.Forms.MenuItem	cmSep1;

		System.Windows.Forms.MenuItem	cmInsertdate;

		System.Windows.Forms.ContextMenu	bvMenu;
		System.Windows.Forms.MenuItem	bvCut;
		System.Windows.Forms.MenuItem	bvCopy;
		System.Windows.Forms.MenuItem	bvPaste;

		// splitter
		System.Windows.Forms.MenuItem	bvSep1;

		System.Windows.Forms.MenuItem	bvRename;
		System.Windows.Forms.MenuItem	bvCreateNode;
		System.Windows.Forms.MenuItem	bvDeleteNode;
		

		// UI components
		/// <summary>
		/// memo のリストを管理するパネル
		/// </summary>
		System.Windows.Forms.TreeView	browserView;
		System.Windows.Forms.Splitter	splitter;
		Sgry.Azuki.Windows.AzukiControl	azukiControl;
		
		//	find
		System.Windows.Forms.Panel SearchPanel;
		Sgry.Azuki.Windows.AzukiControl FindBox;
		System.Windows.Forms.Label FindLabel;
		System.Windows.Forms.Button Prev;
		System.Windows.Forms.Button Next;

		private void	InitializeComponents()
		{	// CAUTION: NEVER EDIT THIS METHOD BY TEXT EDITOR!!
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KotoliForm));
			System.Windows.Forms.ImageList images = new System.Windows.Forms.ImageList();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miFileNew = new System.Windows.Forms.MenuItem();
			this.miFileNewFolder = new System.Windows.Forms.MenuItem();
			this.miFileSave = new System.Windows.Forms.MenuItem();
			this.miFileSep1 = new System.Windows.Forms.MenuItem();
			this.miFileExit = new System.Windows.Forms.MenuItem();
			this.miEdit = new System.Windows.Forms.MenuItem();
			this.miEditUndo = new System.Windows.Forms.MenuItem();
			this.miEditRedo = new System.Windows.Forms.MenuItem();
			this.miEditSep1 = new System.Windows.Forms.MenuItem();
			this.miEditCut = new System.Windows.Forms.MenuItem();
			this.miEditCopy = new System.Windows.Forms.MenuItem();
			this.miEditPaste = new System.Windows.Forms.MenuItem();
			this.miEditSelectall = new System.Windows.Forms.MenuItem();
			this.miEditSep2 = new System.Windows.Forms.MenuItem();
			this.miEditFind = new System.Windows.Forms.MenuItem();
			this.miEditSep3 = new System.Windows.Forms.MenuItem();
			this.miEditInsertdate = new System.Windows.Forms.MenuItem();
			this.miTool = new System.Windows.Forms.MenuItem();
			this.miToolOption = new System.Windows.Forms.MenuItem();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miViewAutoLayout = new System.Windows.Forms.MenuItem();
			this.miWordWrap = new System.Windows.Forms.MenuItem();
			this.miToggleScreen = new System.Windows.Forms.MenuItem();
			this.miToggleLayout = new System.Windows.Forms.MenuItem();
			this.miHelp = new System.Windows.Forms.MenuItem();
			this.miHelpAbout = new System.Windows.Forms.MenuItem();
			this.browserView = new System.Windows.Forms.TreeView();
			this.splitter = new System.Windows.Forms.Splitter();
			this.azukiControl = new Sgry.Azuki.Windows.AzukiControl();
			this.cmMenu = new System.Windows.Forms.ContextMenu();
			this.cmCopy = new System.Windows.Forms.MenuItem();
			this.cmCut = new System.Windows.Forms.MenuItem();
			this.cmPaste = new System.Windows.Forms.MenuItem();
			this.cmSelectall = new System.Windows.Forms.MenuItem();
			this.cmSep1 = new System.Windows.Forms.MenuItem();
			this.cmInsertdate = new System.Windows.Forms.MenuItem();
			this.bvMenu = new System.Windows.Forms.ContextMenu();
			this.bvCut = new System.Windows.Forms.MenuItem();
			this.bvCopy = new System.Windows.Forms.MenuItem();
			this.bvPaste = new System.Windows.Forms.MenuItem();
			this.bvSep1 = new System.Windows.Forms.MenuItem();
			this.bvCreateNode = new System.Windows.Forms.MenuItem();
			this.bvDeleteNode = new System.Windows.Forms.MenuItem();
			this.bvRename = new System.Windows.Forms.MenuItem();
			this.SearchPanel = new System.Windows.Forms.Panel();
			this.Next = new System.Windows.Forms.Button();
			this.Prev = new System.Windows.Forms.Button();
			this.FindBox = new Sgry.Azuki.Windows.AzukiControl();
			this.FindLabel = new System.Windows.Forms.Label();
			this.SearchPanel.SuspendLayout();
			this.SuspendLayout();

			// mainMenu [ miFile, miEdit, miTool, miView, miHelp ]
			this.mainMenu.MenuItems.Add(this.miFile);
			this.mainMenu.MenuItems.Add(this.miEdit);
			this.mainMenu.MenuItems.Add(this.miTool);
			this.mainMenu.MenuItems.Add(this.miView);
			this.mainMenu.MenuItems.Add(this.miHelp);
			// mainMenu.miFile [ miFileNew, miFileNewFolder,  miFileSave, miFileSep1, miFileExit ]
			this.miFile.MenuItems.Add(this.miFileNew);
			this.miFile.MenuItems.Add(this.miFileNewFolder);
			this.miFile.MenuItems.Add(this.miFileSave);
			this.miFile.MenuItems.Add(this.miFileSep1);
			this.miFile.MenuItems.Add(this.miFileExit);
			// mainMenu.miFile.MenuItem
			this.miFile.Text = "&File";
			// mainMenu.miFile.miFileNew
			this.miFileNew.Text = "&New";
			this.miFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			// mainMenu.miFile.miFileNewFolder
			this.miFileNewFolder.Text = "New &Folder...";
			// mainMenu.miFile.miFileSave
			this.miFileSave.Text = "&Save";
			this.miFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			// mainMenu.miFile.miFileSep1
			this.miFileSep1.Text = "-";

			// mainMenu.miFile.miFileExit
			this.miFileExit.Text = "E&xit";
			// mainMenu.miEdit [ miEditUndo, miEditRedo, miEditSep1, miEditCut, miEditCopy, miEditPaste, miEditSelectall, miEditSep2, miEditFind, miEditSep3, miEditInsertdate ]
			this.miEdit.MenuItems.Add(this.miEditUndo);
			this.miEdit.MenuItems.Add(this.miEditRedo);
			this.miEdit.MenuItems.Add(this.miEditSep1);
			this.miEdit.MenuItems.Add(this.miEditCut);
			this.miEdit.MenuItems.Add(this.miEditCopy);
			this.miEdit.MenuItems.Add(this.miEditPaste);
			this.miEdit.MenuItems.Add(this.miEditSelectall);
			this.miEdit.MenuItems.Add(this.miEditSep2);
			this.miEdit.MenuItems.Add(this.miEditFind);
			this.miEdit.MenuItems.Add(this.miEditSep3);
			this.miEdit.MenuItems.Add(this.miEditInsertdate);
			// mainMenu.miEdit.MenuItem
			this.miEdit.Text = "&Edit";
			// mainMenu.miEdit.miEditUndo
			this.miEditUndo.Text = "&Undo";
			// mainMenu.miEdit.miEditRedo
			this.miEditRedo.Text = "&Redo";
			// mainMenu.miEdit.miEdit.Sep
			this.miEditSep1.Text = "-";

			// mainMenu.miEdit.miEditCut
			this.miEditCut.Text = "Cu&t";
			// mainMenu.miEdit.miEditCopy
			this.miEditCopy.Text = "&Copy";
			// mainMenu.miEdit.miEditPaste
			this.miEditPaste.Text = "&Paste";
			// mainMenu.miEdit.miEditSelectall
			this.miEditSelectall.Text = "Select &All";
			// mainMenu.miEdit.miEditSep2
			this.miEditSep2.Text = "-";

			// mainMenu.miEdit.miEditFind
			this.miEditFind.Text = "&Find";
			// mainMenu.miEdit.miEditSep3
			this.miEditSep3.Text = "-";

			// mainMenu.miEdit.miEditInsertdate
			this.miEditInsertdate.Text = "Insert &Date";
			
			//	mainMenu.miTool
			this.miTool.MenuItems.Add(this.miToolOption);
			//	mainMenu.miTool.Text
			this.miTool.Text = "&Tool";
			//	mainMenu.miTool.miToolOption
			this.miToolOption.Text = "&Option...";

			// mainMenu.miView [ miViewAutoLayout, miWordWrap, miToggleScreen, miToggleLayout ]
			this.miView.Text = "&View";
			// mainMenu.miView.miViewAutoLayout
			this.miView.MenuItems.Add(this.miViewAutoLayout);
			this.miViewAutoLayout.Text = "&AutoLayout";
			// mainMenu.miView.miWordWrap
			this.miView.MenuItems.Add(this.miWordWrap);
			this.miWordWrap.Text = "&WordWrap";
			// mainMenu.miView.miToggleScreen
			this.miView.MenuItems.Add(this.miToggleScreen);
			this.miToggleScreen.Text = "Toggle &Screen Mode";
			// mainMenu.miView.miToggleLayout
			this.miView.MenuItems.Add(this.miToggleLayout);
			this.miToggleLayout.Text = "Toggle &Layout";

			// mainMenu.miHelp [ miHelpAbout ]
			this.miHelp.MenuItems.Add(this.miHelpAbout);
			// mainMenu.miHelp.Text
			this.miHelp.Text = "&Help";
			// mainMenu.miHelp.miHelpAbout
			this.miHelpAbout.Text = "&About...";
			
			// bvMenu.bvCut
			this.bvCut.Text = "Cu&t";
			// bvMenu.bvCopy
			this.bvCopy.Text = "&Copy";
			// bvMenu.bvPaste
			this.bvPaste.Text = "&Paste";
			
			// bvMenu.bvSep1
			this.bvSep1.Text = "-";
			
			// bvMenu.bvCreata_Node
			this.bvCreateNode.Text = "Create &Folder...";
			// bvMenu.bvDelete_Node
			this.bvDeleteNode.Text = "&Delete Node";
			// bvMenu.bvRename_Node
			this.bvRename.Text = "&Rename Node";
			
			//	bvMenu [ bvCut, bvCopy, bvPaste, bvSep1, bvCreateNode, bvDeleteNode, bvRename ]
			this.bvMenu.MenuItems.Add(this.bvCut);
			this.bvMenu.MenuItems.Add(this.bvCopy);
			this.bvMenu.MenuItems.Add(this.bvPaste);
			this.bvMenu.MenuItems.Add(this.bvSep1);
			this.bvMenu.MenuItems.Add(this.bvCreateNode);
			this.bvMenu.MenuItems.Add(this.bvDeleteNode);
			this.bvMenu.MenuItems.Add(this.bvRename);

			// browserView
			this.browserView.Dock = System.Windows.Forms.DockStyle.Left;
			this.browserView.Location = new System.Drawing.Point(0, 0);
			this.browserView.Name = "browserView";
			this.browserView.Size = new System.Drawing.Size(92, 268);
			this.browserView.TabIndex = 0;
			this.browserView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.browserView_AfterSelect);
			this.browserView.ContextMenu = this.bvMenu;
			this.browserView.HideSelection = false;
			this.browserView.LabelEdit = true;
			//	images [ memo_icon, folder_icon ]
			images.Images.Add((System.Drawing.Icon)resources.GetObject("MemoIcon"));
			images.Images.Add((System.Drawing.Icon)resources.GetObject("FolderIcon"));
			this.browserView.ImageList = images;
			// splitter
			this.splitter.Location = new System.Drawing.Point(92, 0);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(3, 268);
			// cmMenu.cmCut
			this.cmCut.Text = "Cu&t";
			// cmMenu.cmCopy
			this.cmCopy.Text = "&Copy";
			// cmMenu.cmPaste
			this.cmPaste.Text = "&Paste";
			// cmMenu.cmSelectall
			this.cmSelectall.Text = "Select &All";
			// cmMenu.cmSep1
			this.cmSep1.Text = "-";
			// cmMenu.cmInsertdate
			this.cmInsertdate.Text = "Insert &Date";
			// cmMenu [ cmCut, cmCopy, cmPaste, cmSelectall, cmSep1, cmInsertdate ]
			this.cmMenu.MenuItems.Add(this.cmCut);
			this.cmMenu.MenuItems.Add(this.cmCopy);
			this.cmMenu.MenuItems.Add(this.cmPaste);
			this.cmMenu.MenuItems.Add(this.cmSelectall);
			this.cmMenu.MenuItems.Add(this.cmSep1);
			this.cmMenu.MenuItems.Add(this.cmInsertdate);
			// azukiControl
			this.azukiControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.azukiControl.Location = new System.Drawing.Point(95, 0);
			this.azukiControl.Name = "azukiControl";
			this.azukiControl.ShowsLineNumber = false;
			this.azukiControl.Size = new System.Drawing.Size(145, 268);
			this.azukiControl.TabIndex = 4;
			this.azukiControl.ContextMenu = this.cmMenu;
			this.SearchPanel.Controls.Add(this.Next);
			this.SearchPanel.Controls.Add(this.Prev);
			this.SearchPanel.Controls.Add(this.FindBox);
			this.SearchPanel.Controls.Add(this.FindLabel);

			//	SearchPanel
			this.SearchPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.SearchPanel.Location = new System.Drawing.Point(0, 244);
			this.SearchPanel.Name = "SearchPanel";
			this.SearchPanel.Size = new System.Drawing.Size(240, 28);
			this.SearchPanel.Visible = false;

			//	Next
			this.Next.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.Next.Location = new System.Drawing.Point(148, 3);
			this.Next.Name = "Next";
			this.Next.Size = new System.Drawing.Size(43, 20);
			this.Next.TabIndex = 2;
			this.Next.Text = "Next";

			//	Prev
			this.Prev.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.Prev.Location = new System.Drawing.Point(194, 3);
			this.Prev.Name = "Prev";
			this.Prev.Size = new System.Drawing.Size(43, 20);
			this.Prev.TabIndex = 3;
			this.Prev.Text = "Prev";

			//	FindBox
			this.FindBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.FindBox.Location = new System.Drawing.Point(48, 3);
			this.FindBox.Name = "FindBox";
			this.FindBox.Size = new System.Drawing.Size(96, 20);
			this.FindBox.TabIndex = 1;
			this.FindBox.ShowsHScrollBar = false;
			this.FindBox.AcceptsReturn = false;
			this.FindBox.AcceptsTab = false;
			this.FindBox.ShowsLineNumber = false;
			this.FindBox.ShowsDirtBar = false;
			this.FindBox.HighlightsCurrentLine = false;
		
			//	FindLabel
			this.FindLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.FindLabel.Location = new System.Drawing.Point(0, 3);
			this.FindLabel.Name = "FindLabel";
			this.FindLabel.Size = new System.Drawing.Size(40, 20);
			this.FindLabel.Text = "Find:";

			AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			AutoScroll = true;
			ClientSize = new System.Drawing.Size( 240, 268 );
			Load += new System.EventHandler( KotoliForm_Load );
			Controls.Add( this.SearchPanel );
			Controls.Add( this.azukiControl );
			Controls.Add( this.splitter );
			Controls.Add( this.browserView );
			Icon = (System.Drawing.Icon)resources.GetObject( "$this.Icon" );
			KeyPreview = true;
			Menu = this.mainMenu;
			Name = "KotoliForm";
			Text = "Kotoli";
			SearchPanel.ResumeLayout( false );
			ResumeLayout( false );
		}

		private bool?	_isCopy = null;
		public KotoliForm(KotoliLogic logic)
		{
			this.InitializeComponents();

			// variables
			_logic = logic;
			_ini = new Sgry.Ini();
			
			// localize
			this.Localize();

			// set virtual hook for azuki control
			this.azukiControl.AutoIndentHook = Sgry.Azuki.AutoIndentHooks.GenericHook;
			
			//	set highlighter and custom color for it
			this.azukiControl.Highlighter = new MemoHighlighter();
			this.azukiControl.ColorScheme.SetColor( CharClass.LcCommentFg, System.Drawing.Color.Green, this.azukiControl.ColorScheme.BackColor );
			
			// hook events
			this.miFileNew.Click += new System.EventHandler( this.miFileNew_Click );
			this.miFileNewFolder.Click += new System.EventHandler( this.miFileNewFolder_Click );
			this.miFileSave.Click += new System.EventHandler( this.miFileSave_Click );
			this.miFileExit.Click += new System.EventHandler( this.miFileExit_Click );
			this.miEdit.Popup += new System.EventHandler( this.miEdit_Popup );
			this.miEditCut.Click += new System.EventHandler( this.miEditCut_Click );
			this.miEditCopy.Click += new System.EventHandler( this.miEditCopy_Click );
			this.miEditPaste.Click += new System.EventHandler( this.miEditPaste_Click );
			this.miEditRedo.Click += new System.EventHandler( this.miEditRedo_Click );
			this.miEditUndo.Click += new System.EventHandler( this.miEditUndo_Click );
			this.miEditSelectall.Click += new System.EventHandler( this.miEditSelectall_Click );
			this.miEditFind.Click += new System.EventHandler( this.miEditFind_Click );
			this.miEditInsertdate.Click += new System.EventHandler( this.miEditInsertdate_Click );
			this.miViewAutoLayout.Click += new System.EventHandler( this.miViewAutoLayout_Click );
			this.miWordWrap.Click += new System.EventHandler( this.miWordWrap_Click );
			this.miToggleScreen.Click += new System.EventHandler( this.miToggleScreen_Click );
			this.miToggleLayout.Click += new System.EventHandler( this.miToggleLayout_Click );
			this.miToolOption.Click += new System.EventHandler( this.miToolOption_Click );
			this.miHelpAbout.Click += new System.EventHandler( this.miHelpAbout_Click );
			this.browserView.KeyDown += new System.Windows.Forms.KeyEventHandler( this.browserView_KeyDown );
			this.browserView.GotFocus += new EventHandler( this.browserView_GotFocus );
			this.bvDeleteNode.Click += new System.EventHandler( this.bvDeleteNode_Click );
			this.bvCreateNode.Click += new System.EventHandler( this.miFileNewFolder_Click );
			this.browserView.AfterExpand += new System.Windows.Forms.TreeViewEventHandler( this.browserView_AfterExpand );
			this.browserView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler( this.browserView_NodeMouseClick );
			this.bvRename.Click += new System.EventHandler( this.bvRename_Click );
			this.browserView.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler( this.browserView_BeforeLabelEdit );
			this.browserView.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler( this.browserView_AfterLabelEdit );
			this.azukiControl.KeyDown += new System.Windows.Forms.KeyEventHandler( this.azukiControl_KeyDown );

			//	Azuki control key bindings
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.D1 | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					this._logic.InsertDate();
				} );
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.S | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					this.SaveDocument();
				} );
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					// show find box
					this.ShowFindPanel();
				} );
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.M | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					// show memo browser
					this.browserView.Visible = true;
					this.browserView.Focus();
				} );			
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.L | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					// toggle line number
					this.azukiControl.ShowsLineNumber = !this.azukiControl.ShowsLineNumber;
					this.UpdateViewWidth();
				} );
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.T | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					//	toggle view mode
					this.ToggleViewMode();
				} );			
			this.azukiControl.SetKeyBind(
				System.Windows.Forms.Keys.H | System.Windows.Forms.Keys.Control,
				delegate( Sgry.Azuki.IUserInterface iu ) {
					//	toggle horizontal ruler
					this.azukiControl.ShowsHRuler = !this.azukiControl.ShowsHRuler;
				} );			
			//	search box
			this.Next.Click += new System.EventHandler(this.Next_Click);
			this.Prev.Click += new System.EventHandler(this.Prev_Click);

			//	find box
			this.FindBox.SetKeyBind(
				System.Windows.Forms.Keys.Return,
				delegate(Sgry.Azuki.IUserInterface iu)
				{
					Next_Click(null, null);
				} );

			this.FindBox.SetKeyBind(
				System.Windows.Forms.Keys.F3,
				delegate(Sgry.Azuki.IUserInterface iu)
				{
					Next_Click(null, null);
				} );

			this.FindBox.SetKeyBind(
				System.Windows.Forms.Keys.Return | System.Windows.Forms.Keys.Shift,
				delegate(Sgry.Azuki.IUserInterface iu)
				{
					Prev_Click(null, null);
				} );

			this.FindBox.SetKeyBind(
				System.Windows.Forms.Keys.Escape,
				delegate(Sgry.Azuki.IUserInterface iu)
				{
					azukiControl.Focus();
					SearchPanel.Visible = false;
				} );

			// context menu's items
			this.cmCopy.Click += new System.EventHandler(this.miEditCopy_Click);
			this.cmCut.Click += new System.EventHandler(this.miEditCut_Click);
			this.cmPaste.Click += new System.EventHandler(this.miEditPaste_Click);
			this.cmSelectall.Click += new System.EventHandler(this.miEditSelectall_Click);
			this.cmInsertdate.Click += new System.EventHandler(this.miEditInsertdate_Click);

			// context menu's items
			this.bvCut.Click += new System.EventHandler(this.bvCut_Click);
			this.bvCopy.Click += new System.EventHandler(this.bvCopy_Click);
			this.bvPaste.Click += new System.EventHandler(this.bvPaste_Click);
			
			//	form events
			this.azukiControl.Resize += new EventHandler( UpdateViewWidth );
			this.Resize += new EventHandler( AutoLayout );
			Closing += new System.ComponentModel.CancelEventHandler(KotoliForm_Closing);
			Closed += new EventHandler(KotoliForm_Closed);
		}

		/// <summary>
		/// UI 部品のテキスト表示を localize する
		/// </summary>
		private void	Localize()
		{
			Sgry.Localizer loc = new Sgry.Localizer();
			loc.LoadResourceFile( "Kotoli" );
			
			//	menu items
			loc.TryGetString( "miFile.Text", this.miFile );
			loc.TryGetString( "miFileNew.Text", this.miFileNew );
			loc.TryGetString( "miFileNewFolder.Text", this.miFileNewFolder );
			loc.TryGetString( "miFileSave.Text", this.miFileSave );
			loc.TryGetString( "miFileExit.Text", this.miFileExit );
			loc.TryGetString( "miEdit.Text", this.miEdit );
			loc.TryGetString( "miEditUndo.Text", this.miEditUndo );
			loc.TryGetString( "miEditRedo.Text", this.miEditRedo );
			loc.TryGetString( "miEditCut.Text", this.miEditCut );
			loc.TryGetString( "miEditCopy.Text", this.miEditCopy );
			loc.TryGetString( "miEditPaste.Text", this.miEditPaste );
			loc.TryGetString( "miEditSelectall.Text", this.miEditSelectall );
			loc.TryGetString( "miEditFind.Text", this.miEditFind );
			loc.TryGetString( "miEditInsertdate.Text", this.miEditInsertdate );
			loc.TryGetString( "miTool.Text", this.miTool );
			loc.TryGetString( "miToolOption.Text", this.miToolOption );
			loc.TryGetString( "miView.Text", this.miView );
			loc.TryGetString( "miViewAutoLayout.Text", this.miViewAutoLayout );
			loc.TryGetString( "miWordWrap.Text", this.miWordWrap );
			loc.TryGetString( "miToggleScreen.Text", this.miToggleScreen );
			loc.TryGetString( "miToggleLayout.Text", this.miToggleLayout );
			loc.TryGetString( "miHelp.Text", this.miHelp );
			loc.TryGetString( "miHelpAbout.Text", this.miHelpAbout );

			//	context menu items
			loc.TryGetString( "cmCut.Text", this.cmCut );
			loc.TryGetString( "cmCopy.Text", this.cmCopy );
			loc.TryGetString( "cmPaste.Text", this.cmPaste );
			loc.TryGetString( "cmSelectall.Text", this.cmSelectall );
			loc.TryGetString( "cmInsertdate.Text", this.cmInsertdate );
			loc.TryGetString( "bvCut.Text", this.bvCut );
			loc.TryGetString( "bvCopy.Text", this.bvCopy );
			loc.TryGetString( "bvPaste.Text", this.bvPaste );
			loc.TryGetString( "bvRename.Text", this.bvRename );
			loc.TryGetString( "bvCreateNode.Text", this.bvCreateNode );
			loc.TryGetString( "bvDeleteNode.Text", this.bvDeleteNode );


			//	search window
			loc.TryGetString( "FindLabel.Text", FindLabel );
			loc.TryGetString( "Prev.Text", Prev );
			loc.TryGetString( "Next.Text", Next );

			//	messages
			loc.TryGetString( "InvalidSelectionMessage", ref KotoliForm.InvalidSelectionMessage );
			loc.TryGetString( "InvalidDirectoryNameMessage", ref KotoliForm.InvalidDirectoryNameMessage );
			loc.TryGetString( "SaveDialogMessage", ref KotoliForm.SaveDialogMessage );
			loc.TryGetString( "ConfirmDeleteMessage", ref KotoliForm.ConfirmDeleteMessage );
			loc.TryGetString( "MemoFolderCannotDeleteMessage", ref KotoliForm.MemoFolderCannotDeleteMessage );
			loc.TryGetString( "NotImplementMessage", ref KotoliForm.NotImplementMessage );
			loc.TryGetString( "MemoRootNotFoundMessage", ref KotoliForm.MemoRootNotFoundMessage );
		}

		private void	miToggleLayout_Click(object sender, EventArgs e)
		{
			ToggleLayout();
			
		}

		private void miToggleScreen_Click( object sender, EventArgs e )
		{
			ToggleViewMode();
		}

		private void	ToggleViewMode()
		{
			this.SuspendLayout();
			
			//	toggle view mode
			if( browserView.Visible )
			{
				browserView.Visible = false;
				splitter.Visible = false;
			}
			else
			{
				browserView.Visible = true;
				splitter.Visible = true;
			}
			this.ResumeLayout();

			UpdateViewWidth();
		}

		private void miQuitFullScreen_Click( object sender, EventArgs e )
		{
			QuitFullScreenMode();
		}

		private void QuitFullScreenMode()
		{
			browserView.Focus();
		}

		private void miWordWrap_Click(object sender, EventArgs e)
		{
			miWordWrap.Checked = !miWordWrap.Checked;

			_logic._config.WordWrap = miWordWrap.Checked;

			ToggleWordWrap();
		}

		private void	ToggleWordWrap()
		{
			if( _logic._config.WordWrap )
			{
				if (this.azukiControl.ViewType == Sgry.Azuki.ViewType.WrappedProportional)
					return;

				this.azukiControl.ViewType = Sgry.Azuki.ViewType.WrappedProportional;
				UpdateViewWidth();
			}
			else
			{
				if( this.azukiControl.ViewType == Sgry.Azuki.ViewType.Proportional )
					return;
				
				this.azukiControl.ViewType = Sgry.Azuki.ViewType.Proportional;
				UpdateViewWidth();
			}
		}

		private void miViewAutoLayout_Click( object sender, EventArgs e )
		{
			ToggleAutoLayout();
		}

		private void ToggleAutoLayout()
		{
			if( _logic._config.AutoLayout )
			{
				_logic._config.AutoLayout = false;
			}
			else
			{
				_logic._config.AutoLayout = true;
			}

			miViewAutoLayout.Checked = _logic._config.AutoLayout;
		}

		private void	ShowFindPanel()
		{
			this.SuspendLayout();

			//	resize azuki control
			this.azukiControl.Height -= SearchPanel.Height;

			//	show search panel
			SearchPanel.Visible = true;

			string selText = GetSelectedText();
			if (selText.Length > 0)
			{
				FindBox.Text = selText;
			}

			FindBox.Focus();
			FindBox.SelectAll();

			this.ResumeLayout();
			this._lastFound = new Sgry.Azuki.SearchResult( azukiControl.Document.CaretIndex, azukiControl.Document.CaretIndex );
		}

		private string GetSelectedText()
		{
			int begin, end;
			this.Azuki.Document.GetSelection( out begin, out end );
			return this.Azuki.Document.GetTextInRange( begin, end );
		}

		private void	miEditFind_Click( object sender, EventArgs e )
		{
			//	display find window
			ShowFindPanel();
		}

		private void Prev_Click(object sender, EventArgs e)
		{
			FindPrev( _lastFound.Begin );
		}

		private void	Next_Click(object sender, EventArgs e)
		{
			//	find next
			this.FindNext( _lastFound.End );
		}

		private void	FindNext( int lastIndex )
		{
			Sgry.Azuki.SearchResult result = azukiControl.Document.FindNext(
				FindBox.Text, lastIndex, azukiControl.Document.Text.Length, /*useRegex*/false );

			if( result != null )
			{
				_lastFound = result;
				azukiControl.SetSelection( _lastFound.Begin, _lastFound.End );
				azukiControl.Refresh();
			}
			azukiControl.ScrollToCaret();
		}

		private void	FindPrev( int lastIndex )
		{
			Sgry.Azuki.SearchResult result = azukiControl.Document.FindPrev(
				FindBox.Text, 0, lastIndex, /*useRegex*/false );

			if( result != null )
			{
				_lastFound = result;
				azukiControl.SetSelection( _lastFound.Begin, _lastFound.End );
				azukiControl.Refresh();
			}
			azukiControl.ScrollToCaret();
		}
		

		private void bvPaste_Click( object sender, EventArgs e )
		{
			if( _clipboardNode != null )
			{
				TreeNode moveToNode = browserView.SelectedNode; 
				//	if moveToNode is file not folder, get parent node 
				if( System.IO.File.Exists( (string)moveToNode.Tag ) )
					moveToNode = browserView.SelectedNode.Parent;
				

				string sourcePath = (string)_clipboardNode.Tag;
				string destPath = System.IO.Path.Combine( (string)moveToNode.Tag, System.IO.Path.GetFileName( sourcePath ) );
			
				try
				{
					//	select to copy
					if( this._isCopy == true )
					{	//	copy file
						if( System.IO.File.Exists( sourcePath ) )
						{
							System.IO.File.Copy( sourcePath, destPath );
						}
						else if( destPath.StartsWith( sourcePath + System.IO.Path.DirectorySeparatorChar ) )
						{	//	a folder can not be copied into itself
							MessageBox.Show( InvalidSelectionMessage );
							return;
						}
						else	//	copy directory
						{
							if( !System.IO.Directory.Exists( destPath ) )
							{
								System.IO.Directory.CreateDirectory( destPath );
								DirectoryInfo diSource = new DirectoryInfo( sourcePath );
								DirectoryInfo diTarget = new DirectoryInfo( destPath );
								CopyAll( diSource, diTarget );
							}
						}
					}
					else if( this._isCopy == false )
					{	//	move file
						if( System.IO.File.Exists( sourcePath ) )
						{
							System.IO.File.Move( sourcePath, destPath );
						}
						else
						{
							System.IO.Directory.Move( sourcePath, destPath );
						}
					}
					this.SelectedNodePath = (string)_clipboardNode.Parent.Tag;
					this.SelectedNodePath = destPath;

					_isCopy = null;
					_clipboardNode = null;
				}
				catch( Exception ex )
				{
					System.Windows.Forms.MessageBox.Show( ex.Message );
				}
			}
		}

		private void CopyAll( DirectoryInfo source, DirectoryInfo target )
		{
			if ( !Directory.Exists( target.FullName ) )
			{
				Directory.CreateDirectory( target.FullName );
			}

			// Copy each file into it's new directory.
			foreach ( FileInfo fi in source.GetFiles() )
			{
				fi.CopyTo( System.IO.Path.Combine( target.ToString(), fi.Name ), true );
			}

			// Copy each subdirectory using recursion.
			foreach ( DirectoryInfo diSourceSubDir in source.GetDirectories() )
			{
				DirectoryInfo nextTargetSubDir = target.CreateSubdirectory( diSourceSubDir.Name );
				CopyAll( diSourceSubDir, nextTargetSubDir );
			}
		}

		private void bvCut_Click( object sender, EventArgs e )
		{
			if(_clipboardNode != null)
			{
				_clipboardNode.ForeColor = new TreeNode().ForeColor;
			}
			browserView.SelectedNode.ForeColor = Color.Gray;
			_clipboardNode = browserView.SelectedNode;
			this._isCopy = false;
		}

		private void bvCopy_Click( object sender, EventArgs e )
		{
			this._clipboardNode = browserView.SelectedNode;

			this._isCopy = true;
		}

		private void	miEdit_Popup(object sender, EventArgs e)
		{
			//	when popupup event is called after switched to memo browser view
			if( browserView.Focused )
			{
				miEditUndo.Enabled = false;

				miEditRedo.Enabled = false;
				miEditSelectall.Enabled = false;
				miEditInsertdate.Enabled = false;
			}
			else
			{
				miEditUndo.Enabled = true;

				miEditRedo.Enabled = true;
				miEditSelectall.Enabled = true;
				miEditInsertdate.Enabled = true;
			}
		}


		private void browserView_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
		{
			//	current node set to selectedImageIndex
			browserView.SelectedNode = e.Node;

			if( e.Node.Tag.ToString() == _logic._config.memoFolderPath )	// cannot delete memo folder
			{
				bvRename.Enabled = false;
				bvCut.Enabled = false;
				bvCopy.Enabled = false;
			}
			else													//	can delete memo folder
			{
				bvCut.Enabled = true;
				bvCopy.Enabled = true;
				if( System.IO.File.Exists( e.Node.Tag.ToString() ) )
				{
					bvRename.Enabled = false;
				}
				if( System.IO.Directory.Exists( e.Node.Tag.ToString() ) )
				{
					bvRename.Enabled = true;
				}
			}
		}

		private void bvRename_Click( object sender, EventArgs e )
		{
			if( !browserView.SelectedNode.IsEditing )
			{
				//	begin edit of selected node
				browserView.SelectedNode.BeginEdit();
			}
			else
			{
				MessageBox.Show( InvalidSelectionMessage );
			}
		}

		private void browserView_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			//	cannot edit root node && cannot edit file name
			if( e.Node == browserView.Nodes[0] || System.IO.File.Exists( e.Node.Tag as string ) )
				e.CancelEdit = true;
		}

		private void browserView_AfterLabelEdit( object sender, NodeLabelEditEventArgs e )
		{
			if( e.Label != null )
			{	//	validate
				if( e.Label.Length > 0 )
				{	//	check invalid character
					char[] invalidChars = Path.GetInvalidFileNameChars();
					if( e.Label.IndexOfAny( invalidChars ) == -1 )
					{	//	pass validation
						e.Node.EndEdit( false );
						
						//	rename directory

						//	get original path
						string orgPath = browserView.SelectedNode.Tag.ToString();
						
						//	change name of directory
						_logic.RenameFolder( orgPath, e.Label );					
					}
					else
					{
						e.CancelEdit = true;
						MessageBox.Show( InvalidDirectoryNameMessage );
					}
				}
				else
				{
					e.CancelEdit = true;
					MessageBox.Show( InvalidDirectoryNameMessage );
				}
			}
		}
		
		/// <summary>
		/// update view width of azuki control
		/// </summary>
		public void	UpdateViewWidth()
		{
			azukiControl.ViewWidth = azukiControl.ClientSize.Width;

			//	if model is word wrap
			if( azukiControl.ViewType == Sgry.Azuki.ViewType.WrappedProportional )
				azukiControl.ShowsHScrollBar = false;
			
			//	if model is normarl
			if( azukiControl.ViewType == Sgry.Azuki.ViewType.Proportional )
				azukiControl.ShowsHScrollBar = true;
		}

		/// <summary>
		/// UpdateViewWidth method short cut
		/// </summary>
		public void UpdateViewWidth(object sender, EventArgs e)
		{
			this.UpdateViewWidth();
		}

		
		private void	KotoliForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			//	when document of azuki control is modified
			if( azukiControl.Document.IsDirty )
			{	//	ask user to save
				AskUserAndSaveMemo( e );
			}
		}

		private void KotoliForm_Closed(object sender, EventArgs e)
		{
			//	save config
			_logic.SaveConfig();
		}

		private void	KotoliForm_Load(object sender, EventArgs e)
		{
			//	load config
			_logic.LoadConfig();
			//	wordwrap toggle
			ToggleWordWrap();
		}


		/// <summary>
		/// Handle Key Event
		/// </summary>
		/// <param name="sender">members sender</param>
		/// <param name="e">event off key down</param>
		private void	azukiControl_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//	apart focus
			if( e.KeyCode == System.Windows.Forms.Keys.Escape )
			{
				this.browserView.Focus();
			}
		}

		private void	browserView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			//	delete memo
			if( e.KeyCode == System.Windows.Forms.Keys.Delete )
			{	
				bvDeleteNode_Click( null, null );
			}
			//	rename
			if( e.KeyCode == System.Windows.Forms.Keys.F2 )
			{
				bvRename_Click( sender, e );
			}
			//	enter memo
			if( e.KeyCode == System.Windows.Forms.Keys.Return )
			{
				if( System.IO.Directory.Exists( browserView.SelectedNode.Tag.ToString() ) )
				{
					browserView.SelectedNode.Expand();
				}
				else
				{
					azukiControl.Focus();
				}
			}
			// active when ctrl key is down
			if( e.Modifiers == System.Windows.Forms.Keys.Control )
			{
				//	if key is "x"
				if( e.KeyCode == System.Windows.Forms.Keys.X )
				{
					bvCut_Click( sender, e );
				}
				//	if key is "c"
				if( e.KeyCode == System.Windows.Forms.Keys.C )
				{
					bvCopy_Click( sender, e );
				}
				//	if key is "v"
				if( e.KeyCode == System.Windows.Forms.Keys.V )
				{
					bvPaste_Click( sender, e );
				}
			}
		}

		private void miSave_Click(object sender, EventArgs e)
		{
			miFileSave_Click( sender, e );
		}


		private void	miEditSelectall_Click( object sender, EventArgs e )
		{
			this.azukiControl.SelectAll();
		}

		private void	miEditUndo_Click( object sender, EventArgs e )
		{
			azukiControl.Undo();
		}

		private void	miEditRedo_Click( object sender, EventArgs e )
		{
			azukiControl.Redo();
		}

		private void	miEditPaste_Click( object sender, EventArgs e )
		{
			azukiControl.Paste();
		}

		private void	miEditCopy_Click( object sender, EventArgs e )
		{
			azukiControl.Copy();
		}

		private void	miEditCut_Click( object sender, EventArgs e )
		{
			azukiControl.Cut();
		}

		private void	miToolOption_Click(object sender, EventArgs e)
		{
			_logic.ShowConfigForm();
		}


		private void	browserView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if( e.Node == null || e.Node.Tag == null )
				return;					// tag is nothing
			if( Directory.Exists( (string)e.Node.Tag ) )
				return;					// tag is not file path but folder path

			string path = (string)e.Node.Tag;
			_logic.OpenMemo( path );
		}

		/// <summary>
		/// event handler is run when folder is expanded
		/// </summary>
		private void	browserView_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TreeNode parent = e.Node;

			try
			{
				//	TreeNode.Nodes remove all
				parent.Nodes.Clear();

				//	get list of files and dirs in folder
				string path = (string)parent.Tag;						// node's absolute path
				
				//	if node is not directory
				if( !Directory.Exists( path ) )
				{
					if( parent.Nodes.Count == 0 )
					{
						parent.Nodes.Clear();
						parent.Nodes.Add( new TreeNode() );	//	add dummy
					}
					parent.Collapse();
					return;
				}

				//	set file and dir in list
				int folderCount = 0;
				List<TreeNode>	nodeList = new List<TreeNode>(16);
			
				foreach( string child in Directory.GetFileSystemEntries( path ) )
				{
					//	node for the entry
					TreeNode node = null;

					//	Directory and file sort
					if( Directory.Exists( child ) )
					{	//	when it is folder
						node = new TreeNode();
						node.Text		= Path.GetFileName( child );	//	get directory name
						node.Tag		= child;						//	absolute path
						node.ImageIndex = 1;
						node.SelectedImageIndex = 1;
						node.Nodes.Add( new TreeNode() );				//	add dummy node

						//	Sorting admition
						for( int i = 0 ; i < folderCount ; i++ )
						{
							//	insert node before the first listed node that sorts after it
							if( 0 < nodeList[i].Text.CompareTo( node.Text ) )
							{
								nodeList.Insert( i, node );
								node = null;
								break;
							}
						}
						//	if node is not inserted to list
						if( node != null )
						{
							nodeList.Insert( folderCount, node );
						}

						//	count folder 
						folderCount++;
					}
					else if( Path.GetExtension( child ) == ".txt" )
					{	//	when it is text file
						//	set value to node
						node = new TreeNode();
						node.Text		= Path.GetFileNameWithoutExtension( child );	//	get .txt file name
						node.Tag		= child;										//	absolute path
						node.ImageIndex  = 0;
						node.SelectedImageIndex = 0;

						//	Sorting admition
						for( int i = folderCount ; i < nodeList.Count ; i++ )
						{
							//	insert node before the first listed node that sorts after it
							if( 0 < nodeList[i].Text.CompareTo( node.Text ) )
							{
								nodeList.Insert( i, node );
								node = null;
								break;
							}
						}
						//	if node is not inserted to list
						if( node != null )
						{
							nodeList.Add( node );
						}
					}
				}

				//	stock 
				parent.Nodes.AddRange( nodeList.ToArray() );
			}
			catch( UnauthorizedAccessException ex )
			{
				this.AlertError( "{0}", ex.Message );
			}
			catch( IOException ex )
			{
				this.AlertError( "{0}", ex.Message );
			}
		}
		
		private bool	_isAskingToUser = false;
		System.Threading.Timer _timer = null;
		/// <summary>
		/// open selected memo when it has been not saved
		/// </summary>
		private void	browserView_GotFocus(object sender, EventArgs e)
		{
			if( this.azukiControl.Document.IsDirty
				&& !_isAskingToUser )	// reduce request times with multithread access
			{
				_isAskingToUser = true;

				_timer = new System.Threading.Timer(
					delegate( object state ) { this.BeginInvoke( (System.Threading.TimerCallback)this.AskUserAndSaveMemo, state ); }, null, /*due*/100, /*cycle*/System.Threading.Timeout.Infinite );
			}
		}

		public static string	MemoRootNodeName = "Memo";
		public static string	SaveDialogMessage = "Memo has been modified but not saved.\nDo you save memo?";
		public static string	ConfirmDeleteMessage = "Are you sure you want to delete '{0}'?";
		public static string	MemoFolderCannotDeleteMessage = "Memo folder can not be deleted.";
		public static string	MemoRootNotFoundMessage = "Memo folder is not set properly. Please set it first in Option dialog through Tool menu.";

		public static string	NotImplementMessage = "Not Implement yet.";
		public static string	InvalidSelectionMessage = "Invalid Selection";
		public static string	InvalidDirectoryNameMessage = "Invalid Directory Name";

		private void bvDeleteNode_Click(object sender, EventArgs e)
		{
			// nodeを消去
			if( browserView.SelectedNode != null )
				_logic.DeleteNode( (string)browserView.SelectedNode.Tag );
			
		}

		private void miEditInsertdate_Click( object sender, EventArgs e )
		{
			_logic.InsertDate();
		}

		private void	miFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void	miFileNew_Click( object sender, EventArgs e )
		{	// is null when it is exseptional
			if( browserView.SelectedNode == null )
				return;
			
			_logic.CreateMemo();

			azukiControl.Focus();
		}

		private void	miFileNewFolder_Click( object sender, EventArgs e )
		{	// implement for "create new folder"
			_logic.CreateNewFolder();
		}

		// save button's handler
		private void	miFileSave_Click(object sender, EventArgs e)
		{
			SaveDocument();
		}
		
		private void	miHelpAbout_Click(object sender, EventArgs e)
		{
			System.Reflection.AssemblyName	assemblyName;
			System.Version	version;
			string	kotoliVerStr, azukiVerStr;
			
			//	get this assebmly name
			assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
			
			//	build Kotoli version string
			version = assemblyName.Version;
			kotoliVerStr = assemblyName.Name + " Version "
				+ version.Major + "." + version.Minor + "." + version.Build + " (" + version.Revision + ")";
			
			//	build Azuki version string
			azukiVerStr = "_with Azuki Version " + 
				azukiControl.Version.Major + "." + azukiControl.Version.Minor + "." + azukiControl.Version.Build;

			System.Windows.Forms.MessageBox.Show( kotoliVerStr + "\n" + azukiVerStr );
		}

		private void SaveDocument()
		{
			_logic.SaveMemo();
		}

		private void ToggleLayout()
		{
			SetAutoLayout(false);

			if( browserView.Dock == DockStyle.Top )
				SetHorizontalView();
			else if( browserView.Dock == DockStyle.Left )
				SetVerticalView();
		}

		/// <summary>
		/// make choise of "top/down layout" or "left/right layout"
		/// </summary>
		private void	AutoLayout(object sender, EventArgs e)
		{
			if( _logic._config.AutoLayout )
			{
				if( this.Height < this.Width )
					SetHorizontalView();
				else
					SetVerticalView();

			}
		}

		private void SetAutoLayout(bool isAutoLayout)
		{
			_logic._config.AutoLayout = isAutoLayout;
			miViewAutoLayout.Checked = isAutoLayout;
		}

		private void SetVerticalView()
		{
			if( browserView.Dock == DockStyle.Top )
				return;

			int	size = browserView.Width;
			this.SuspendLayout();
			
			//	change browserView dock
			browserView.Dock = DockStyle.Top;
			browserView.Height = size;

			//	change splitter dock
			splitter.Dock = DockStyle.Top;
			splitter.Height = 4;

			//	change azuki control dock
			azukiControl.Dock = DockStyle.Fill;

			this.ResumeLayout();
		}

		private void SetHorizontalView()
		{
			if( browserView.Dock == DockStyle.Left )
				return;

			int	size = browserView.Height;
			this.SuspendLayout();

			//	change browserView dock
			browserView.Dock = DockStyle.Left;
			browserView.Width = size;

			//	change splitter dock
			splitter.Dock = DockStyle.Left;
			splitter.Width = 4;

			//	change azuki control dock
			azukiControl.Dock = DockStyle.Fill;

			this.ResumeLayout();
		}

		public string	MemoRootPath
		{
			get
			{
				if( 0 < browserView.Nodes.Count )
				{
					return (String)browserView.Nodes[0].Tag;
				}
				else
				{
					return null;
				}
			}
			set
			{
				if( browserView.Nodes.Count == 0 )
				{	//	add new root node
					TreeNode node = new TreeNode();
					node.Text		= MemoRootNodeName;
					node.Tag		= value;
					node.ImageIndex = 1;
					node.SelectedImageIndex = 1;
					node.Nodes.Add(new TreeNode()); // dummy

					browserView.Nodes.Add( node );
					browserView.SelectedNode = node;
				}
				else
				{
					if( (String)browserView.Nodes[0].Tag != value )
					{	//	replace root node path
						browserView.Nodes[0].Tag = value;
						browserView.Nodes[0].Collapse();
					}
				}
			}
		}

		public string	SelectedNodePath
		{
			get
			{
				if( browserView.SelectedNode != null )
					return (string)browserView.SelectedNode.Tag;
				else
					return null;
			}
			set
			{
				if( value == null )
					throw new ArgumentNullException();

				SelectNodeByPath( value );
			}
		}

		/// <summary>
		/// open editing file and change SelectedNode of browserView
		/// </summary>
		/// <param name="filePath"></param>
		private void SelectNodeByPath( string filePath )
		{
			if( !filePath.StartsWith(MemoRootPath) || filePath == MemoRootPath )
			{	//	select root node
				browserView.SelectedNode = browserView.Nodes[0];
				return;
			}

			// select child
			bool isFound =
				SelectNodeByPath_FindChild( filePath, /*rescan*/false );

			// scan again and select child
			if( !isFound )
				SelectNodeByPath_FindChild( filePath, /*rescan*/true );
		}

		private bool SelectNodeByPath_FindChild( string filePath, bool rescan )
		{
			if( 0 < browserView.Nodes.Count )
			{
				TreeNode currentNode = browserView.Nodes[0];
				TreeNode child;
				if( rescan )
				{	// the memo folder itself is listed anew too
					this.browserView_AfterExpand(
						this, new TreeViewEventArgs( currentNode, TreeViewAction.Expand ) );
					currentNode.Expand();
				}
				for( int i=0 ; i < currentNode.Nodes.Count ; i++ )
				{
					child = currentNode.Nodes[i];
					if( child.Tag != null )
					{	// get node path
						string nodePath = (string)child.Tag;
						if( KotoliLogic.IsSameOrInside( filePath, nodePath ) )
						{	//	when find that
							if( filePath.Length == nodePath.Length )
							{	// select node
								browserView.SelectedNode = child;
								child.EnsureVisible();
								return true;
							}
							else
							{	// move to next child node (restart from its first child)
								currentNode = child;
								i = -1;
								if( rescan )
								{	// expand link node
									this.browserView_AfterExpand(
										this, new TreeViewEventArgs( currentNode, TreeViewAction.Expand ) );
									currentNode.Expand();
								}
							}
						}
					}
				}
			}

			// fain to find
			return false;
		}

		/// <summary>
		/// set isDirty flag false to editor
		/// then, editor is not saved even when application closes.
		/// </summary>
		private void	SetIsDirtyFlagFalse()
		{
			azukiControl.Document.IsDirty = false;
		}
		
		private delegate bool FocusDelegate();
		/// <summary>
		/// ask and save memo
		/// </summary>
		/// <param name="param"></param>
		private void	AskUserAndSaveMemo( object param )
		{
			// MemoRootPath refresh check (closing asks all the same, so that no edit is lost unasked)
			if( !Directory.Exists( MemoRootPath ) && !( param is CancelEventArgs ) )
			{	// take no action
				_isAskingToUser = false;
				return;
			}

			System.Windows.Forms.DialogResult result = ShowMessageBox( SaveDialogMessage,
				System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation,
				System.Windows.Forms.MessageBoxDefaultButton.Button1 );

			//	switch to method by button user pushed
			if( result == System.Windows.Forms.DialogResult.Yes )
			{
				this.Invoke( (System.Threading.ThreadStart)delegate() { this._logic.SaveMemo(); } );
			}
			else if( result == System.Windows.Forms.DialogResult.No )
			{
				this.Invoke( (System.Threading.ThreadStart)delegate() { this.SetIsDirtyFlagFalse(); } );
				
			}
			else
			{	//	cancel
				this.Invoke( (FocusDelegate)this.azukiControl.Focus );

				// change state to Cancel if e is CancelEventArgs
				CancelEventArgs e = param as CancelEventArgs;
				if( e != null )
				{
					e.Cancel = true;
				}
			}

			_isAskingToUser = false;
		}

		/// <summary>
		/// show error message using MessageBox class.
		/// </summary>
		public void	AlertError( string message, params object[] p )
		{
			// message format
			string formatted_message = string.Format( message, p );
			// show box
			ShowMessageBox( formatted_message,
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error,
				System.Windows.Forms.MessageBoxDefaultButton.Button1 );
		}

		/// <summary>
		/// show warning message using MessageBox class.
		/// </summary>
		public void	AlertWarning( string message, params object[] p )
		{
			// message format
			string formatted_message = string.Format( message, p );
			// show box
			ShowMessageBox( formatted_message,
				System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning,
				System.Windows.Forms.MessageBoxDefaultButton.Button1 );
		}

		/// <summary>
		/// show dialog
		/// </summary>
		public System.Windows.Forms.DialogResult ShowMessageBox( string message, System.Windows.Forms.MessageBoxButtons buttons,
			System.Windows.Forms.MessageBoxIcon icon, System.Windows.Forms.MessageBoxDefaultButton defaultButton )
		{
			return System.Windows.Forms.MessageBox.Show( this, message, "Kotoli",
				buttons, icon, defaultButton );
		}

		public Sgry.Azuki.Windows.AzukiControl	Azuki
		{
			get { return this.azukiControl; }
			set { this.azukiControl = value; }
		}

		public System.Windows.Forms.TreeView	BrowserView
		{
			get { return this.browserView; }
			set { this.browserView = value; }
		}

		public System.Windows.Forms.Splitter	Splitter
		{
			get { return this.splitter; }
			set { this.splitter = value; }
		}

		private KotoliLogic _logic;
		private TreeNode _clipboardNode = null;

		/* -------- findbox variables -------- */
		Sgry.Azuki.SearchResult _lastFound;

		public Sgry.Ini _ini;

	}
}
