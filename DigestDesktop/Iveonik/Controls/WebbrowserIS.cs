/*
 * Extends the WinForms WebBrowser with its own context menu and keyboard handling, text search and
 * highlighting through the MSHTML interfaces, zoom and font-size control through the native
 * browser object, selection tracking, and Win32 file-drop handling. When a document finishes
 * loading, flags are set that enable the menu actions, and Click and MouseUp handlers are hooked
 * onto that document. Those handlers read the selection, which raises SelectionChanged and
 * switches the Copy item on or off. Keystrokes go through PreviewKeyDown, which either zooms or
 * runs the menu item whose shortcut matches. The native browser interface captured in
 * AttachInterfaces carries the zoom, font-size and stop commands, and the menu commands and zoom
 * do nothing until a document has loaded.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using mshtml;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using Microsoft.Win32;
using Evmenex.Controls;

namespace Iveonik.Controls
{
	/// <summary>
	/// Implements ISearchableBrowser through Search and GotoFirstOccurence. The menu captions below
	/// are static, so translating them changes the menu text of every instance the next time its
	/// menu opens.
	/// </summary>
	public class WebbrowserIS : WebBrowser, ISearchableBrowser
	{
		#region fields 
		
		
		/// <summary>
		/// Static caption read by the Find item each time the menu opens; TranslateContextMenu
		/// overwrites it along with the other captions.
		/// </summary>
		public static string FindMenuCaption = "Find";
		/// <summary>
		/// The Find, Print, Print Preview and Select All flags start false and are set true on
		/// DocumentCompleted. No code here sets them false again, so after the first load those
		/// items stay enabled.
		/// </summary>
		private bool _FindEnableAction = false;
		
		public static string CopyMenuCaption = "Copy";
		/// <summary>
		/// Copy is the one flag that follows the selection: GetSelection sets it true when text is
		/// selected, and false when the selection is empty or reading it throws.
		/// </summary>
		private bool _CopyEnableAction = false;
		
		public static string PrintPreviewMenuCaption = "Print Preview";
		private bool _PrintPreviewEnableAction = false;
		
		public static string PrintMenuCaption = "Print";
		private bool _PrintEnableAction = false;

		public static string SelectAllMenuCaption = "Select All";
		private bool _SelectAllEnableAction = false;

        public static string UnsupportedIEVersion = "This action is unsupported for your current IE version.";

		private IContainer components;
		private TranslationAgent translationAgent1;
		/// <summary>
		/// Set true by DocumentCompleted and never cleared in this class; it gates selection reads,
		/// the commands, font-size changes and zoom.
		/// </summary>
		private bool _DocLoaded;

		/// <summary>
		/// The document whose Click and MouseUp events are already hooked; comparing against it
		/// stops a repeated DocumentCompleted for the same document from adding the handlers twice.
		/// </summary>
		private HtmlDocument _hookedDocument;
		/// <summary>
		/// Unit name passed to the MSHTML move methods so that offsets count characters.
		/// </summary>
		private string _characterUnit = "character";
		/// <summary>
		/// Translation section that holds the context-menu strings.
		/// </summary>
		private string _section = "WebContextMenu";
		/// <summary>
		/// Reused for every drop: it is cleared at the start of each WM_DROPFILES and handed to
		/// OnDragDropIE by reference.
		/// </summary>
		private List<string> _droppedFiles = new List<string>();

		/// <summary>
		/// Toggle used by ISWebbrowser_PreviewKeyDown so that only every other zoom-key event is
		/// acted on; it starts true, so the first one counts.
		/// </summary>
		private bool _onePress = true;

        /// <summary>
        /// Folder for the settings file that the registry helpers write and read.
        /// </summary>
        private readonly String DirPath = System.IO.Path.GetTempPath();


        /// <summary>
        /// Replaces the browser's own context menu, which the constructor disables.
        /// </summary>
        private ContextMenuStrip _menu = new ContextMenuStrip();
        #endregion fields

        #region ctor
        public WebbrowserIS()
		{
			InitializeComponent();
            
            this.DoubleBuffered = true;
			
			// The built-in context menu and browser shortcuts are switched off, so _menu handles
			// right-clicks and PreviewKeyDownAction handles keys instead.
			this.IsWebBrowserContextMenuEnabled = false;
			this.WebBrowserShortcutsEnabled = false;

            this.PreviewKeyDown += new PreviewKeyDownEventHandler(ISWebbrowser_PreviewKeyDown);
            this.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(ISWebbrowser_DocumentCompleted);
            this.ProgressChanged += new WebBrowserProgressChangedEventHandler(WebbrowserIS_ProgressChanged);
            // Builds and attaches _menu; captions are filled from the static fields here and
            // refreshed each time the menu opens.
            FormMenu();
		}

		protected override void Dispose(bool disposing)
		{
			// components owns translationAgent1, so disposing it also releases the translation
			// agent.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the translation agent over this control and routes its LanguageChanged event to
		/// the handler that retranslates the menu captions.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.translationAgent1 = new TranslationAgent(this.components);
			this.SuspendLayout();
			this.translationAgent1.ControlsHolder = this;
			this.translationAgent1.LanguageChanged += new EventHandler(this.translationAgent1_LanguageChanged);
			this.ResumeLayout(false);
		}
		#endregion ctor


		#region browser events

        private void WebbrowserIS_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {

        }

        /// <summary>
        /// The base implementation is not called, so the control raises no MouseWheel event of its
        /// own.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
        }

		/// <summary>
		/// Runs for each completed load. It enables the menu actions and marks the document ready
		/// before any selection or command code uses it.
		/// </summary>
		private void ISWebbrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			_FindEnableAction = true;
			_PrintEnableAction = true;
			_PrintPreviewEnableAction = true;
			_SelectAllEnableAction = true;

			_DocLoaded = true;

			// Each new page brings a new document object, so the handlers go onto each new one.
			if (this.Document != _hookedDocument)
			{
				this.Document.Click += new System.Windows.Forms.HtmlElementEventHandler(Document_Click);				
				this.Document.MouseUp += new System.Windows.Forms.HtmlElementEventHandler(Document_MouseUp);

				_hookedDocument = this.Document;
			}
		}
        /// <summary>
        /// This method is EXPERIMENTAL. PLEASE DON'T USE INSIDE OF OTHER COMPONENTS
        /// </summary>
        protected virtual void KeepFontSettings()
        {

            // Applies the stored FontSize (0 to 4) to the whole body by running the FontSize
            // command on a text range that covers it. It needs a loaded document with a body,
            // since neither is checked.
            IHTMLDocument2 doc = this.Document.DomDocument as IHTMLDocument2;
            IHTMLBodyElement body = doc.body as IHTMLBodyElement;
            IHTMLTxtRange range = body.createTextRange();
            range.execCommand("FontSize", false, FontSize.ToString());
        }
		/// <summary>
		/// Both mouse up and click re-read the selection, so SelectionChanged and the Copy flag
		/// follow mouse selections; before the first load they do nothing.
		/// </summary>
		private void Document_MouseUp(object sender, HtmlElementEventArgs e)
		{
			if (_DocLoaded)
			{
				GetSelection();
			}
		}

		private void Document_Click(object sender, HtmlElementEventArgs e)
		{
			if (_DocLoaded)
			{
				GetSelection();
			}
		}

		/// <summary>
		/// Chooses among three paths: Ctrl+Add or Ctrl+Subtract zooms, Ctrl+Insert copies, and any
		/// other key runs each menu item whose shortcut equals the full KeyData, modifiers
		/// included.
		/// </summary>
		protected virtual void PreviewKeyDownAction(object sender, PreviewKeyDownEventArgs e)
		{
			if (IsZoomKeys(e))
			{
                // IsZoomKeys admits only Add and Subtract, so one of the two cases below always
                // sets args before it is used.
                BeforeZoomPressedCancelEventArgs args = null;

				switch (e.KeyCode)
				{
					case Keys.Subtract: 
                        args = new BeforeZoomPressedCancelEventArgs(ZoomDirection.Low);
						break;
					case Keys.Add: 
                        args = new BeforeZoomPressedCancelEventArgs(ZoomDirection.High);
						break;

				}
                // Listeners may set Cancel to stop the zoom. Otherwise the direction moves Zoom by
                // one ZoomStep, e.g. from 100 to 110 for Ctrl+Add with the default step.
                OnBeforeZoomPressed(args);
                if (!args.Cancel)
                {
                    SetZoom(args.ZoomDirection);
                }
			}
			else if (e.Control && e.KeyCode == Keys.Insert)
			{
				this.OnCopy();
			}
			else
			{
				// Matching is against KeyData, so Ctrl+C matches Copy's Keys.C | Keys.Control.
				// Print's Keys.None matches only a KeyData of Keys.None.
				foreach (ToolStripMenuItem item in _menu.Items)
				{
					if ((item.Tag as BaseBrowserMenuItem).ShortCut == e.KeyData)
					{
						(item.Tag as BaseBrowserMenuItem).Action();
					}
				}
			}
		}

		/// <summary>
		/// True only when Ctrl is held together with the numeric-keypad Add or Subtract key.
		/// </summary>
		private bool IsZoomKeys(PreviewKeyDownEventArgs e)
		{
			if (e.Control == true)
			{
				if (e.KeyCode == Keys.Add || e.KeyCode == Keys.Subtract)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Non-zoom keys always go straight to PreviewKeyDownAction. Zoom keys alternate: one event
		/// acts and flips _onePress to false, and the next is ignored and flips it back, so of four
		/// successive zoom-key events the first and third zoom.
		/// </summary>
		private void ISWebbrowser_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (IsZoomKeys(e))
			{                
				if (_onePress)
				{
					PreviewKeyDownAction(sender, e);
					_onePress = false;
				}
				else
				{
					_onePress = true;
				}
			}
			else
			{
				PreviewKeyDownAction(sender, e);
			}
		}

		/// <summary>
		/// Starts a forward, whole-word, case-insensitive search that selects the match, offset by
		/// startPosition characters. A negative position or empty text does nothing, and null text
		/// throws on Length.
		/// </summary>
		public void GotoFirstOccurence(int startPosition, string text)
		{
            if (startPosition > -1 && text.Length > 0)
            {
                SearchAndGoTo(text, true, true, false, startPosition, true);
            }
           
		}

		/// <summary>
		/// Returns false for empty text without touching the document. Otherwise it searches from a
		/// one-character offset of the current selection or of the body start, and selects and
		/// scrolls to any match.
		/// </summary>
		public bool Search(string text, bool forward, bool matchWholeWord, bool matchCase)
		{
            return (text.Length > 0 && SearchAndGoTo(text, forward, matchWholeWord, matchCase, 1, true));
		}

        /// <summary>
        /// Shifts the range so the next search moves past its current place. Forward with
        /// startPosition 1 on a selected word: start and end each move 1 character right, then
        /// start moves 1 more, so the search begins 2 characters after the old start. Backward, end
        /// moves left by startPosition + 1 and start moves left by startPosition.
        /// </summary>
        private void MoveCharacters(bool forward, int startPosition, IHTMLTxtRange range)
        {
            if (forward)
            {
                range.moveStart(_characterUnit, startPosition);
                range.moveEnd(_characterUnit, startPosition);
                range.moveStart(_characterUnit, 1);
            }
            else
            {
                range.moveEnd(_characterUnit, -startPosition);
                range.moveEnd(_characterUnit, -1);
                range.moveStart(_characterUnit, -startPosition);
            }
        }

		/// <summary>
		/// Builds a starting range, shifts it with MoveCharacters, runs findText over it and
		/// selects the hit. Returns false when there is no document, no body or no match.
		/// </summary>
		private bool SearchAndGoTo(string text, bool forward, bool matchWholeWord, bool matchCase, int startPosition, bool selectFinded)
		{
			bool returnValue = false;

			if (this.Document != null)
			{
				IHTMLDocument2 doc = this.Document.DomDocument as IHTMLDocument2;
				IHTMLBodyElement body = doc.body as IHTMLBodyElement;
				if (body != null)
				{
					
					{
						IHTMLTxtRange range;
						
						if (doc.selection != null)
						{
							range = doc.selection.createRange() as IHTMLTxtRange;
							IHTMLTxtRange dupRange = range.duplicate();
							dupRange.collapse(true);
							// A selection range that equals its own collapsed copy is empty (a
							// caret), so the search starts from a new range over the whole body
							// instead.
							if (range.isEqual(dupRange))
							{
								range = body.createTextRange();
								MoveCharacters(forward, startPosition, range);
							}
							else
							{
                                // A non-empty selection is used as the base, so repeated searches
                                // move on from the match that was last selected.
                                MoveCharacters(forward, startPosition, range);
							}
						}
						else
						{
							range = body.createTextRange();
							MoveCharacters(forward, startPosition, range);
						}

						// MSHTML findText flags: 2 requires a whole-word match and 4 a
						// case-sensitive one; together they give 6.
						int flags = 0;
						if (matchWholeWord)
						{
							flags += 2;
						}

						if (matchCase)
						{
							flags += 4;
						}

						// The large signed count lets the search run toward the end of the
						// document (positive) or its beginning (negative).
						returnValue = range.findText(text, forward ? 999999 : -999999, flags);

						if (returnValue)
						{
							if (selectFinded)
							{
								range.select();
								// scrollIntoView(false) aligns the match to the bottom of the view
								// for forward searches, and true aligns it to the top for backward
								// ones.
								range.scrollIntoView(!forward);
							}
							else
							{
								// Moving the start by the text length collapses the range to a
								// caret just after the match, which is then selected instead of
								// the match itself.
								range.moveStart(_characterUnit, text.Length);
								range.select();
								range.scrollIntoView(!forward);
							}
						}
					}

				}
			}
			return returnValue;

		}

		#endregion browser events

		#region translations

        private void translationAgent1_LanguageChanged(object sender, EventArgs e)
        {
            TranslateContextMenu();
        }
		/// <summary>
		/// Pulls each caption and the version message from the WebContextMenu section, passing the
		/// current text with each key. Because the fields are static, every instance shows the new
		/// captions when Translate next runs on menu opening.
		/// </summary>
		public void TranslateContextMenu()
		{
			CopyMenuCaption = TranslationManager.GetString(_section, "CopyMenuCaption", CopyMenuCaption);
			SelectAllMenuCaption = TranslationManager.GetString(_section, "SelectAllMenuCaption", SelectAllMenuCaption);
			PrintMenuCaption = TranslationManager.GetString(_section, "PrintMenuCaption", PrintMenuCaption);
			PrintPreviewMenuCaption = TranslationManager.GetString(_section, "PrintPreviewMenuCaption", PrintPreviewMenuCaption);
			FindMenuCaption = TranslationManager.GetString(_section, "FindMenuCaption", FindMenuCaption);
			UnsupportedIEVersion = TranslationManager.GetString(_section, "UnsupportedIEVersion", UnsupportedIEVersion);

		}
		
		#endregion translations

		#region highlighting
        /// <summary>
        /// Marks each occurrence of text in the body with a highlight segment drawn in the given
        /// style. The segments are added to the page's rendering, not to its markup.
        /// </summary>
        public void HighlightText(string text, HightLightningStyle highlightstyle)
        {
            IMarkupPointer text_start = null;
            IMarkupPointer text_end = null;
            IDisplayPointer start_point = null;
            IDisplayPointer end_point = null;
            IHighlightSegment isegment;

            IHTMLDocument4 doc = this.Document.DomDocument as IHTMLDocument4;
            IHTMLBodyElement body = (IHTMLBodyElement)this.Document.Body.DomElement;
            IHTMLTxtRange range = body.createTextRange();

            IHighlightRenderingServices HRS = (IHighlightRenderingServices)doc;
            IMarkupServices MS = (IMarkupServices)doc;
            IDisplayServices DS = (IDisplayServices)doc;
            IHTMLRenderStyle renderStyle;


            // Create sampble renderStyle
            renderStyle = doc.createRenderStyle(null);

            // Each property of the style object is copied onto the one MSHTML render style shared
            // by all segments of this call.
            renderStyle.defaultTextSelection = highlightstyle.DefaultTextSelection;
            renderStyle.textBackgroundColor = highlightstyle.TextBackgroundColor;
            renderStyle.textColor = highlightstyle.TextColor;
            renderStyle.textDecoration = highlightstyle.TextDecoration;
            renderStyle.textDecorationColor = highlightstyle.TextDecorationColor;
            renderStyle.textUnderlineStyle = highlightstyle.TextUnderlineStyle;
            
            // The two display pointers and two markup pointers are created once and reused for
            // every match.
            DS.CreateDisplayPointer(out start_point);
            DS.CreateDisplayPointer(out end_point);
            MS.CreateMarkupPointer(out text_start);
            MS.CreateMarkupPointer(out text_end);

            // Each pass turns the found range into markup pointers, then display pointers, and
            // adds a segment between them. Collapsing the range to its end makes the next findText
            // continue after the match, and the loop stops once findText finds nothing.
            while (range.findText(text, 1, 0))
            {
                range.findText(text, 1, 0);
                MS.MovePointersToRange(range, text_start, text_end);
                range.collapse(false);
                start_point.MoveToMarkupPointer(text_start, null);
                end_point.MoveToMarkupPointer(text_end, null);
                HRS.AddSegment(start_point, end_point, renderStyle, out isegment);
            }
        }

		#endregion highlighting

		#region menu realization
		
		/// <summary>
		/// Refreshes the selection, and with it the Copy flag, before captions and enabled states
		/// are copied onto the items, so the menu reflects the state at the moment it opens.
		/// </summary>
		private void _menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_DocLoaded)
			{
				GetSelection();
			}

			Translate();
		}

		/// <summary>
		/// Adds the items in the order Copy, Select All, Print, Print Preview, Find. Each
		/// ToolStripMenuItem keeps its BaseBrowserMenuItem in Tag, which Translate and
		/// PreviewKeyDownAction rely on.
		/// </summary>
		private void FormMenu()
		{
			ContextMenuStrip = _menu;
			
			_menu.Items.Add(FormItem(new CopyBrowserMenuItem(this)));
			_menu.Items.Add(FormItem(new SelectAllBrowserMenuItem(this)));
			_menu.Items.Add(FormItem(new PrintBrowserMenuItem(this)));
			_menu.Items.Add(FormItem(new PrintPreviewBrowserMenuItem(this)));
			_menu.Items.Add(FormItem(new FindBrowserMenuItem(this)));

			_menu.Opening += new System.ComponentModel.CancelEventHandler(_menu_Opening);

		}

		/// <summary>
		/// Each item's Tag is cast to BaseBrowserMenuItem, so only items built by FormItem may be
		/// placed in _menu.
		/// </summary>
		private void Translate()
		{
			foreach (ToolStripMenuItem item in _menu.Items)
			{
				item.Text = (item.Tag as BaseBrowserMenuItem).Caption;
				item.Enabled = (item.Tag as BaseBrowserMenuItem).EnableAction;
			}
		}

		/// <summary>
		/// The item shows the current caption and the shortcut key text, and a click calls Action
		/// on the captured item.
		/// </summary>
		private ToolStripMenuItem FormItem(BaseBrowserMenuItem item)
		{
			ToolStripMenuItem returnValue = new ToolStripMenuItem(item.Caption);
			returnValue.Tag = item;
			returnValue.ShortcutKeys = item.ShortCut;
			returnValue.Click += delegate(object sender, EventArgs e)
			{
				item.Action();
			};
			return returnValue;
		}

		/// <summary>
		/// Ties one menu command to the owning browser. Caption and enabled state are read fresh
		/// from the owner's static caption and private flag each time, and Action calls the owner's
		/// virtual On* method, so subclasses can change the command.
		/// </summary>
		private abstract class BaseBrowserMenuItem
		{ 
			public readonly WebbrowserIS Owner;

			public BaseBrowserMenuItem(WebbrowserIS owner)
			{
				this.Owner = owner;
			}

			public abstract string Caption { get;}
			public abstract bool EnableAction { get;}
			public abstract Keys ShortCut { get; }
			public abstract void Action();
		}
	
		private class CopyBrowserMenuItem : BaseBrowserMenuItem
		{
			public override bool EnableAction
			{
				get { return Owner._CopyEnableAction; }
			}

			public override string Caption
			{
				get { return WebbrowserIS.CopyMenuCaption;}
			}

			public override Keys ShortCut
			{
				get { return Keys.C | Keys.Control; }
			}

			public CopyBrowserMenuItem(WebbrowserIS owner) 
				:base(owner)
			{
			}

			public override void Action()
			{
				this.Owner.OnCopy();
			}
		}


		private class PrintPreviewBrowserMenuItem : BaseBrowserMenuItem
		{
			public override bool EnableAction
			{
				get { return Owner._PrintPreviewEnableAction; }
			}

			public override string Caption
			{
				get { return WebbrowserIS.PrintPreviewMenuCaption; }
			}

			public override Keys ShortCut
			{
				get { return Keys.P | Keys.Control; }
			}
			public PrintPreviewBrowserMenuItem(WebbrowserIS owner)
				:base(owner)
			{
			}
			public override void Action()
			{
				this.Owner.OnPrintPreview();
			}
		}

		private class SelectAllBrowserMenuItem : BaseBrowserMenuItem
		{
			public override bool EnableAction
			{
				get { return Owner._SelectAllEnableAction; }
			}

			public override string Caption
			{
				get { return WebbrowserIS.SelectAllMenuCaption; }
			}

			public override Keys ShortCut
			{
				get { return Keys.A | Keys.Control; }
			}

			public SelectAllBrowserMenuItem(WebbrowserIS owner)
				:base(owner)
			{

			}

			/// <summary>
			/// After Select All the selection is read again, so SelectionChanged fires and Copy
			/// becomes enabled.
			/// </summary>
			public override void Action()
			{
				this.Owner.OnSelectAll();
				this.Owner.GetSelection();
			}
		}
		
		private class PrintBrowserMenuItem : BaseBrowserMenuItem
		{
			public override bool EnableAction
			{
				get { return Owner._PrintEnableAction; }
			}

			public override string Caption
			{
				get { return WebbrowserIS.PrintMenuCaption; }
			}

			/// <summary>
			/// Print has no shortcut key, so only the menu triggers it.
			/// </summary>
			public override Keys ShortCut
			{
				get { return Keys.None; }
			}

			public PrintBrowserMenuItem(WebbrowserIS owner)
				:base(owner)
			{
				
			}
           
			public override void Action()
			{
				this.Owner.OnPrintIS();
			}
		}

		private class FindBrowserMenuItem : BaseBrowserMenuItem
		{

            public override bool EnableAction
            {
                get { return Owner._FindEnableAction; }
            }

			public override string Caption
			{
				get { return WebbrowserIS.FindMenuCaption; }
			}

			public override Keys ShortCut
			{
				get { return Keys.F | Keys.Control; }
			}

			public FindBrowserMenuItem(WebbrowserIS owner)
				:base(owner)
			{
				
			}
			public override void Action()
			{
				this.Owner.OnFindDialog();
			}
		}

		#endregion menu realization

		#region selection changed

		public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs args);
		public event SelectionChangedEventHandler SelectionChanged;
		
		/// <summary>
		/// Raises SelectionChanged; with no subscribers nothing happens.
		/// </summary>
		protected virtual void OnSelectionChanged(SelectionChangedEventArgs args)
		{
			if (SelectionChanged != null)
			{
				SelectionChanged(this, args);
			}
		}

		public class SelectionChangedEventArgs : EventArgs
		{
			public SelectionChangedEventArgs(bool Selected)
			{
				this.HasSelection = Selected;
			}

			public readonly bool HasSelection;
		}

		/// <summary>
		/// Reads the current selection text. Non-null text raises SelectionChanged(true) and
		/// enables Copy. Null text (nothing selected) disables Copy and raises
		/// SelectionChanged(false). Any exception, such as when no document is loaded, disables
		/// Copy without raising the event. Returns the text or an empty string.
		/// </summary>
		private string GetSelection()
		{
			try
			{
				IHTMLDocument2 doc = (IHTMLDocument2)this.Document.DomDocument;

				IHTMLSelectionObject selection = doc.selection;

				IHTMLTxtRange content = (IHTMLTxtRange)selection.createRange();

				if (content.text != null)
				{
					OnSelectionChanged(new SelectionChangedEventArgs(true));
					_CopyEnableAction = true;
					return content.text;
				}
				else
				{
					_CopyEnableAction = false;
					OnSelectionChanged(new SelectionChangedEventArgs(false));
					return "";
				}
                
			}
			catch
			{
				_CopyEnableAction = false;
				return "";
			}
		}

		#endregion selection changed

		#region fonts

		/// <summary>
		/// The five font sizes from MinFontSize to MaxFontSize. The property returns this same
		/// array, so callers share it.
		/// </summary>
		private int[] _FontSizeValues = new int[] { 0, 1, 2, 3, 4 };
        public int[] FontSizeValues
        {
            get
            {
                return _FontSizeValues;
            }
        }
		
        public const int MaxFontSize = 4;
		public const int MinFontSize = 0;
		
		private int _fontStep = 1;
        public int FontStep
		{
			get { return _fontStep; }
			set { _fontStep = value; }
		}

		private bool _ChangeFontSizeForSelectedArea;
		public bool ChangeFontSizeForSelectedArea
		{
			get { return _ChangeFontSizeForSelectedArea; }
			set { _ChangeFontSizeForSelectedArea = value; }
		}

        

        /// <summary>
        /// Defaults to 2, the middle of the 0 to 4 range.
        /// </summary>
        private int _FontSize = 2;
        public int FontSize
		{
            get { return _FontSize; }
            set
            {
                this.SetFontSize(value);
            }
		}

        /// <summary>
        /// True for 0 through 4 inclusive, so 5 and -1 are rejected.
        /// </summary>
        protected bool CorrectFontSize(int value)
        {
            if (value > MaxFontSize)
            {
                return false;
            }
            else if (value < MinFontSize)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Values outside 0 to 4 are ignored. An accepted value is stored even before a document
        /// loads, but it reaches the native zoom command only once loaded. Errors from that command
        /// are swallowed, so the stored value can differ from what the page shows.
        /// </summary>
        private void SetFontSize(int value)
        {
            if (CorrectFontSize(value) == true)
            {
                _FontSize = value;
                try
                {
                    if (_DocLoaded)
                    {
                        object size = value;
                        ComWebBrowser.ExecWB(OLECMDID.OLECMDID_ZOOM, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref size, IntPtr.Zero);

                    }
                }
                catch
                {
                }
            }
        }

		#endregion fonts

		#region zoom

        /// <summary>
        /// Zoom percentages offered to callers. SetZoom accepts any value from 10 to 400, so
        /// stepping by ZoomStep from 100 gives 110, which is not in this list.
        /// </summary>
        private int[] _ZoomValues = new int[] { 50, 75, 100, 125, 150, 200, 300, 400 };
		public int[] ZoomValues
        {
            get
            {
                return _ZoomValues;
            }
        }
        /// <summary>
        /// Percent added or removed for each zoom key press.
        /// </summary>
        int _ZoomStep = 10;
        public int ZoomStep
        {
            get { return _ZoomStep; }
            set { _ZoomStep = value; }
        }

        public const int MaxPhysicalZoom = 400;
        public const int MinPhysicalZoom = 10;
        
        /// <summary>
        /// Last zoom percentage that was applied without error; starts at 100.
        /// </summary>
        int _Zoom = 100;
        public virtual int Zoom
        {
            get { return _Zoom; }
            set { SetZoom(value); }            
        }

        /// <summary>
        /// The numeric values serve as the sign of the step in SetZoom(ZoomDirection).
        /// </summary>
        public enum ZoomDirection : int
        {
            High = 1,
            Low  = -1
        }

        #region events

        public delegate void BeforeZoomPressedEventHandler(object sender, BeforeZoomPressedCancelEventArgs args);
        public event BeforeZoomPressedEventHandler BeforeZoomPressed;

        /// <summary>
        /// Raised before a zoom key acts; with no subscribers the zoom goes ahead.
        /// </summary>
        protected virtual void OnBeforeZoomPressed(BeforeZoomPressedCancelEventArgs args)
        {
            if (BeforeZoomPressed != null)
            {
                BeforeZoomPressed(this, args);
            }
        }
        

        #endregion events

        /// <summary>
        /// Cancelable args used to notify the user that zoom region key has been pressed
        /// </summary>
        public class BeforeZoomPressedCancelEventArgs : System.ComponentModel.CancelEventArgs
        {
            public readonly ZoomDirection ZoomDirection;

            public BeforeZoomPressedCancelEventArgs(ZoomDirection zoomValue)
            {
                this.ZoomDirection = zoomValue;
            }

            
        }

        /// <summary>
        /// True for 10 through 400 inclusive.
        /// </summary>
        private bool CorrectZoomValue(int value)
        {
            if (value > MaxPhysicalZoom)
            {
                return false;
            }
            if (value < MinPhysicalZoom)
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Applies optical zoom through the native browser. Values outside 10 to 400 are ignored,
        /// and nothing happens before a document has loaded. _Zoom is updated only after ExecWB
        /// returns without an exception, so a failed call leaves Zoom unchanged.
        /// </summary>
        private void SetZoom(int value)
        {
            

            object val = value;
            if (CorrectZoomValue(value))
            {
                try
                {
                    if (_DocLoaded)
                    {                       
                        ComWebBrowser.ExecWB(OLECMDID.OLECMDID_OPTICAL_ZOOM, OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER, ref val, IntPtr.Zero);
                        _Zoom = value;                        
                    }
                 
                
                    
                }
                catch
                {
                }
            }
            
        }
        /// <summary>
        /// Adds or subtracts one ZoomStep. At 400, Ctrl+Add asks for 410, which SetZoom rejects, so
        /// Zoom stays at 400.
        /// </summary>
        protected virtual void SetZoom(ZoomDirection direction)
        {            
            this.Zoom += (int)direction * this.ZoomStep;
        }
		#endregion zoom
		

		#region communication with comweb
		/// <summary>
		/// The native browser object, set when WinForms attaches to the ActiveX control and cleared
		/// when it detaches; zoom, font size and TerminateToLoad call through it.
		/// </summary>
		private IComWebBrowser ComWebBrowser;

        protected override void AttachInterfaces(object nativeActiveXObject)
		{
			base.AttachInterfaces(nativeActiveXObject);

			ComWebBrowser = (IComWebBrowser)nativeActiveXObject;
		}

		protected override void DetachInterfaces()
		{
			base.DetachInterfaces();
			ComWebBrowser = null;
		}
		
		#endregion communication with comweb

		#region commands

        /// <summary>
        /// The On* methods are the overridable hooks that the menu items and keys call; the
        /// matching public methods do the work.
        /// </summary>
        protected virtual void OnCopy()
        {
            Copy();
        }

		/// <summary>
		/// Runs the document's Copy command on the current selection once a document is loaded;
		/// errors are ignored.
		/// </summary>
		public void Copy()
		{
			if (_DocLoaded)
			{
				try
				{
					Document.ExecCommand("Copy", false, null);
				}
				catch
				{
					
				}
			}
		}

        protected virtual void OnPrintPreview()
        {
            PrintPreview();
        }

		/// <summary>
		/// Opens the WebBrowser print-preview dialog once a document is loaded, ignoring errors.
		/// </summary>
		public void PrintPreview()
		{
			if (_DocLoaded)
			{
				try
				{
					this.ShowPrintPreviewDialog();
				}
				catch
				{
				}
			}
		}
        
        protected virtual void OnSelectAll()
        {
            SelectAll();
        }
		
	    public void SelectAll()
		{
			if (_DocLoaded)
			{
				try
				{
					Document.ExecCommand("SelectAll", false, null);
				}
				catch
				{

				}
			}
		}
		
        protected virtual void OnPrintIS()
        {
            PrintIS();
        }

		/// <summary>
		/// Sends the Print command to the document once loaded; errors are ignored.
		/// </summary>
		public void PrintIS()
		{
			if (_DocLoaded)
			{
				try
				{
					Document.ExecCommand("Print", false, null);
				}
				catch
				{
				}
			}
		}
		
        protected virtual void OnFindDialog()
        {
            FindDialog();
        }

        /// <summary>
        /// Stops the current navigation through the native object. It needs the interfaces to be
        /// attached, because ComWebBrowser is null otherwise.
        /// </summary>
        public void TerminateToLoad()
        {
            ComWebBrowser.Stop();
        }
		
        /// <summary>
        /// Shows a modal SearchDialog bound to this browser and disposes it on close. Any
        /// exception, including one from the dialog, is swallowed.
        /// </summary>
        public void FindDialog()
		{
			if (_DocLoaded)
			{
				try
				{

					using (SearchDialog dialog = new SearchDialog(this))
					{
						dialog.ShowDialog(this);
					}
				}
				catch
				{
				}
			}
		}

        #endregion commands

        #region dragdrop

        public delegate void Drag_Drop(object sender, DragDropEventArgs args);

        /// <summary>
        /// Holds the list passed in without copying it. From FilterMessages this is the shared
        /// _droppedFiles list, which the next drop clears.
        /// </summary>
        public class DragDropEventArgs : EventArgs
        {
            private List<string> _list;

            public List<string> FileList
            {
                get { return _list; }
            }

            public DragDropEventArgs(List<string> files)
            {
                _list = files;
            }
        }

        #region shell32 imports

        /// <summary>
        /// Win32 drag-and-drop functions used to read the file names from a WM_DROPFILES handle and
        /// then release it.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "DragQueryFile")]
        private static extern Int32 DragQueryFile(IntPtr hdrop, Int32 ifile, System.Text.StringBuilder fname, Int32 fnsize);

        [DllImport("shell32.dll", EntryPoint = "DragAcceptFiles")]
        private static extern Int32 DragAcceptFiles(IntPtr hwnd, Boolean accept);

        [DllImport("shell32.dll", EntryPoint = "DragFinish")]
        private static extern void DragFinish(IntPtr hdrop);
        #endregion

        /// <summary>
        /// Returns true after consuming a drop message, and false for any other message, which it
        /// leaves alone.
        /// </summary>
        private bool FilterMessages(ref Message m)
        {
            if (m.Msg == 0x0233)    // WM_DROPFILES = 0x0233 (dec 563)
            {
                _droppedFiles.Clear();
                // Retrieve the number of files dragged
                Int32 nFiles = DragQueryFile(m.WParam, -1, null, 0);
                // Passing -1 as the index with a null buffer makes DragQueryFile return the number
                // of dropped files, which bounds this loop.
                for (Int32 k = 0; k < nFiles; k++)
                {
                    // Get the next filename
                    System.Text.StringBuilder sb = new System.Text.StringBuilder(256);

                    // Reads the k-th name into a 256-character buffer, so longer paths come back
                    // truncated.
                    DragQueryFile(m.WParam, k, sb, 256);
                    HandleDroppedFile(sb.ToString());
                }

                // Releases the drop handle once all names are read; the handle must not be used
                // after this.
                DragFinish(m.WParam);

                // Only names that exist as files are passed on; empty names and directories are
                // dropped by HandleDroppedFile.
                OnDragDropIE(_droppedFiles);

                return true;
            }
            return false;
        }
        private void HandleDroppedFile(string file)
        {


            if (file != null && file.Length > 0)
            {
                if (System.IO.File.Exists(file))
                {

                    _droppedFiles.Add(file);

                }
            }
        }

        // temporary methods for the filedropping by IE

        protected virtual void OnDragDropIE(List<string> files)
        {
        }

        // temporary methods for the filedropping by IE ---- end


        #region temporary methods for the filedropping by IE in XP

        /// <summary>
        /// SaveCurrentSettingsForIE - save current registry information into temporal file
        /// </summary>
        /// <param name="fileName">path to temporal file </param>
        private void SaveCurrentSettingsForIE(string fileName)
        {
            //reading of registry information into keys/values pairs using dictionary
            using (RegistryKey ieMainKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\"))
            {

                // Collects every value under the current user's Internet Explorer Main key as
                // text, one entry per value name.
                Dictionary<string, string> dicIEinfo = new Dictionary<string, string>();
                string[] collectionIEnames = ieMainKey.GetValueNames();

                foreach (var item in collectionIEnames)
                {
                    dicIEinfo.Add(item, ieMainKey.GetValue(item).ToString());

                }

                // Writes one line per value as name|value into the temp folder. SetNewSettingForIE
                // splits each line at the first '|', so a name must not contain '|'.
                using (StreamWriter outfile = new StreamWriter(Path.Combine(DirPath, fileName)))
                {
                    foreach (KeyValuePair<string, string> pair in dicIEinfo)
                    {
                        outfile.WriteLine(pair.Key + '|' + pair.Value);
                    }
                }


            }
        }

        /// <summary>
        /// SetNewSettingForIE - setting of new registry informition based on file information
        /// </summary>
        /// <param name="fileName"> path to temporal file </param>
        private void SetNewSettingForIE(string fileName)
        {
            //code for setting security of registration branch to writing
            string userName = System.Environment.UserDomainName + "\\" + System.Environment.UserName;

            // The access rule grants full control to the current user, and its rights are the ones
            // the key is opened with below.
            RegistrySecurity security = new RegistrySecurity();
            RegistryAccessRule rule = new RegistryAccessRule(userName,
                RegistryRights.FullControl,
                InheritanceFlags.ContainerInherit,
                PropagationFlags.None,
                AccessControlType.Allow);
            security.AddAccessRule(rule);

            //reading of file into keys/values pairs using dictionary
            Dictionary<string, string> dicFileInfo = new Dictionary<string, string>();
            using (StreamReader inputfile = new StreamReader(Path.Combine(DirPath, fileName)))
            {
                string line = "";
                while ((line = inputfile.ReadLine()) != null)
                {
                    // The key is the text before the first '|' and the value is everything after
                    // it, so a value may itself contain '|'. A line without '|' makes Substring
                    // throw, and a repeated key makes Dictionary.Add throw.
                    string key = line.Substring(0, line.IndexOf('|'));
                    string value = line.Substring(line.IndexOf('|') + 1, line.Length - line.IndexOf('|') - 1);
                    dicFileInfo.Add(key, value);
                }
            }

            //setting new registry information
            using (RegistryKey ieMainKey = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\",
                RegistryKeyPermissionCheck.ReadWriteSubTree, rule.RegistryRights))
            {

                // Each value is written back as a string. A failure on one value is skipped, so
                // the rest are still written.
                foreach (KeyValuePair<string, string> pair in dicFileInfo)
                {
                    try
                    {
                        ieMainKey.SetValue(pair.Key, pair.Value);
                    }
                    catch { }
                }

            }

        }
        #endregion temporary methods

        #endregion Dragdrop
    }


	

}
