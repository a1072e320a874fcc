/*
 * Shows a window that plots image intensity along straight lines, one profile per rectangle handed
 * to the constructor, with one profile shown at a time. The constructor samples every profile once
 * through MakeProfiles; after that, the code only reads the profiles. Painting, printing, image
 * saving and clipboard copy all call MakeBitmap, which draws the profile picked by the checked
 * toolbar button, with a grid, tick labels and a vertical cursor. The cursor position lives in a
 * numeric spinner; mouse drags set it through MoveCursor. Colours, opacity, window size and state,
 * and tool strip layout are held in a config object that is loaded when the handle is created and
 * saved when the form closes.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;

using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.ImageProcess {
	public class LineProfileView : HelpfulForm {
		//				*** Constructor ***

		public LineProfileView( [In] double lockInPeriod, [In] SimpleImage image, [In] Rectangle[] loiList,
			[In] SelectedLoiChangedEventHandler OnSelectedLoiChangedHandler ) {
			// Stays false until the last constructor step succeeds, so the finally block can
			// dispose a half-built form if any earlier step throws.
			Boolean isConstructCompleted = false;
			try {
				// Converts the period with TimeUnit.Milli and keeps the result, which MakeBitmap
				// uses for the bracketed value in the cursor label.
				this.msLockInPeriod = Caldafen.Common.General.FromS( lockInPeriod, TimeUnit.Milli );
				{
					Size pixelSize_ = image.PixelSize;
					// Each candidate range spans the valid pixel indices of its axis; a
					// 640-pixel-wide image gives 0..639.
					Range xCandidate_ = new Range( 0, pixelSize_.Width - 1 );
					Range yCandidate_ = new Range( 0, pixelSize_.Height - 1 );

					Int32 i_;
					for ( i_ = 0; i_ < loiList.Length; ++i_ ) {
						Rectangle value_ = loiList[ i_ ];
						xCandidate_.Contains( value_.Left );
						xCandidate_.Contains( value_.Right );
						yCandidate_.Contains( value_.Top );
						yCandidate_.Contains( value_.Bottom );
					}
				}
				this.onlyViewUpdate = PrivateDefault.onlyViewUpdate;
				this.isCursorChanging = PrivateDefault.isCursorChanging;
				this.config = null;
				// The handler goes straight into the backing field; later subscribers are combined
				// with it through the event accessors.
				this.OnSelectedLoiChanged_ = OnSelectedLoiChangedHandler;

				this.InitializeComponent();
				{
					// The array order fixes the LOI index: a button's position here is the profile
					// index that GetSelectedLoi returns and that the click handlers raise.
					ToolStripButton[] buttonArray_ = new ToolStripButton[] { this.btnLoi1, this.btnLoi2, this.btnLoi3, this.btnLoi4 };
					this.loiButtons = buttonArray_;
				}
				this.cntMain.ContentPanel.AllowDrop = true;
				// Right-clicking the plot area opens the save and copy menu.
				this.cntMain.ContentPanel.ContextMenuStrip = this.mnuData;
				// Config is read when the handle is created, not here, and Load then applies
				// config.WindowState; this relies on WinForms creating the handle before it raises
				// Load.
				this.HandleCreated += HandleCreatedHandler;
				this.HandleDestroyed += this.HandleDestroyedHandler;
				this.OnPrintBitmap += this.PrintBitmapHandler;
				// Must run before SetCursorFeature, which reads this.profiles to set the spinner
				// range.
				this.MakeProfiles( image, loiList );

				this.numCursor = new Caldafen.Image.NumericUpDownForToolStrip();
				// Places the spinner into the cursor tool strip next to its label.
				this.numCursor.InsertToToolStrip( this.lblCursor, this.tolCursor );
				this.numCursor.NumericControl.ValueChanged += this.CursorValueChangedHandler;
				// Starts the cursor on the profile of the designer-checked first button, at its
				// lowest coordinate.
				this.SetCursorFeature();

				isConstructCompleted = true;
			}
			finally {
				if ( !isConstructCompleted ) {
					// Calls the base directly, so DisposeComponents is not run for a form whose
					// construction failed.
					base.Dispose( true );
				}
			}
		}

		//				*** Properties ***

		public event SelectedLoiChangedEventHandler OnSelectedLoiChanged {
			add {
				// Delegate.Combine appends the handler to the invocation list; a null field just
				// becomes the new handler.
				this.OnSelectedLoiChanged_ = ( SelectedLoiChangedEventHandler ) Delegate.Combine( this.OnSelectedLoiChanged_, value );
			}
			remove {
				// Delegate.Remove drops the last matching occurrence of the handler and leaves the
				// field null once none remain.
				this.OnSelectedLoiChanged_ = ( SelectedLoiChangedEventHandler ) Delegate.Remove( this.OnSelectedLoiChanged_, value );
			}
		}

		//				*** Methods ***

		public void raise_OnSelectedLoiChanged( [In] Int32 currentLoi ) {
			// With no subscribers the field is null, so the event is silently skipped.
			if ( this.OnSelectedLoiChanged_ != null ) {
				this.OnSelectedLoiChanged_.Invoke( currentLoi );
			}
		}

		[HandleProcessCorruptedStateExceptions]
		protected override void Dispose( [MarshalAs( UnmanagedType.U1 )] Boolean disposing ) {
			// On explicit disposal the designer container is released first; the finally makes
			// sure the base form is disposed even if that throws.
			if ( disposing ) {
				try {
					this.DisposeComponents();
				}
				finally {
					base.Dispose( true );
				}
			}
			else {
				base.Dispose( false );
			}
		}

		//				*** Private Methods ***

		// Configuration
		private void HandleCreatedHandler( [In] Object sender, [In] EventArgs e ) {
			{
				// A default config is put in place before loading, so a missing or unreadable
				// file, reported as AoException and swallowed, still leaves a usable non-null
				// config.
				LineProfileViewConfig config_ = new LineProfileViewConfig();
				this.config = config_;
				try {
					// The file sits next to the executable; the loaded object replaces the default
					// before Fix is applied to it.
					LineProfileViewConfig config2_ = ( LineProfileViewConfig ) Caldafen.Common.General.LoadConfig( Caldafen.Common.General.CombineExecutingPathAndFileName( LineProfileView.configFileName ), typeof( LineProfileViewConfig ) );
					this.config = config2_;
					config2_.Fix();
				}
				catch ( AoException ) {
				}
			}
			Size configBounds_ = this.config.WindowSize;
			// Restores the saved window size before the form is first shown.
			this.Size = configBounds_;
			{
				const Int32 COUNT = 4;
				// Pairs each of the four strips with its built-in default placement; the saved
				// list from config is then passed to ReplaceConfigList together with this list.
				ToolStripConfig[] configArray_ = new ToolStripConfig[ COUNT ];
				configArray_[ 0 ] = new ToolStripConfig( PrivateDefault.mnuMainMenuConfig, this.mnuMainMenu );
				configArray_[ 1 ] = new ToolStripConfig( PrivateDefault.tolFileConfig, this.tolFile );
				configArray_[ 2 ] = new ToolStripConfig( PrivateDefault.tolLoiSelectionConfig,
					this.tolLoiSelection );
				configArray_[ 3 ] = new ToolStripConfig( PrivateDefault.tolCursorConfig, this.tolCursor );
				this.ToolStripConfigList = configArray_;
			}
			ToolStripConfig.ReplaceConfigList( this.ToolStripConfigList, this.config .ToolStripConfigList  );
		}
		private void HandleDestroyedHandler( [In] Object sender, [In] EventArgs e ) {
		}

		private void LineProfileView_Load( [In] Object sender, [In] EventArgs e ) {
			// Window state is applied here rather than in HandleCreatedHandler, after the saved
			// size has been set.
			this.WindowState = this.config.WindowState;
		}
		private void LineProfileView_FormClosing( [In] Object sender, [In] FormClosingEventArgs e ) {
			// Captures the current strip layout, window state and size into config so the next
			// window opens the same way.
			this.config.ToolStripConfigList = base.ToolStripConfigList ;
			this.config.WindowState = this.WindowState ;
			Size configBounds_ = this.Size;
			this.config.WindowSize = configBounds_;
			try {
				// A failed save is swallowed, so closing is never blocked by a config write error.
				Caldafen.Common.General.SaveConfig( Caldafen.Common.General.CombineExecutingPathAndFileName( configFileName ), this.config );
			}
			catch ( AoException ) {
			}
		}

		private void cntMain_ContentPanel_MouseDown( [In] Object sender, [In] MouseEventArgs e ) {
			// Only the left button starts a drag; the cursor jumps to the click point at once, and
			// the flag lets MouseMove keep following it.
			if ( e.Button == System.Windows.Forms.MouseButtons.Left ) {
				if ( !this.isCursorChanging ) {
					MoveCursor( e );
					this.isCursorChanging = true;
				}
			}
		}
		private  void  cntMain_ContentPanel_MouseMove( [In] Object sender, [In] MouseEventArgs e ) {
			// Moves the cursor only while a left-button drag is in progress; plain hovering does
			// nothing.
			if ( this.isCursorChanging ) {
				MoveCursor( e );
			}
		}
		private void cntMain_ContentPanel_MouseUp( [In] Object sender, [In] MouseEventArgs e ) {
			// The release point is applied once more before the drag flag is cleared.
			if ( this.isCursorChanging ) {
				MoveCursor( e );
				this.isCursorChanging = false;
			}
		}

		private void cntMain_ContentPanel_Paint( [In] Object sender, [In] PaintEventArgs e ) {
			Graphics g = e.Graphics;
			Size drawSize_ = this.cntMain.ContentPanel.Size;
			// A full bitmap is drawn at the panel's current size on every paint, copied unscaled
			// to the screen, and then disposed.
			Bitmap bitmap_ = this.MakeBitmap( drawSize_ );

			Point p = new Point( 0, 0 );
			g.DrawImageUnscaled( bitmap_, p );
			bitmap_.Dispose();
		}
		private void btnLoi1_Click( [In] Object sender, [In] EventArgs e ) {
			// Keeps exactly one LOI button checked; the other three click handlers differ only in
			// which button they check and which index they raise.
			this.btnLoi1.Checked = true;
			this.btnLoi2.Checked = false;
			this.btnLoi3.Checked = false;
			this.btnLoi4.Checked = false;

			// The new profile can cover a different coordinate span, so the spinner range and
			// value are reset before repainting.
			this.SetCursorFeature();

			this.cntMain.ContentPanel.Invalidate();

			// Subscribers receive the zero-based index of the newly selected profile.
			this.raise_OnSelectedLoiChanged( 0 );
		}
		private void btnLoi2_Click( [In] Object sender, [In] EventArgs e ) {
			this.btnLoi1.Checked = false;
			this.btnLoi2.Checked = true;
			this.btnLoi3.Checked = false;
			this.btnLoi4.Checked = false;

			this.SetCursorFeature();

			this.cntMain.ContentPanel.Invalidate();

			this.raise_OnSelectedLoiChanged( 1 );
		}
		private void btnLoi3_Click( [In] Object sender, [In] EventArgs e ) {
			this.btnLoi1.Checked = false;
			this.btnLoi2.Checked = false;
			this.btnLoi3.Checked = true;
			this.btnLoi4.Checked = false;

			this.SetCursorFeature();

			this.cntMain.ContentPanel.Invalidate();

			this.raise_OnSelectedLoiChanged( 2 );
		}
		private void btnLoi4_Click( [In] Object sender, [In] EventArgs e ) {
			this.btnLoi1.Checked = false;
			this.btnLoi2.Checked = false;
			this.btnLoi3.Checked = false;
			this.btnLoi4.Checked = true;

			this.SetCursorFeature();

			this.cntMain.ContentPanel.Invalidate();

			this.raise_OnSelectedLoiChanged( 3 );
		}
		private void CursorValueChangedHandler( [In] Object sender, [In] EventArgs e ) {
			// MoveCursor sets onlyViewUpdate while it writes the spinner, so this handler repaints
			// only for changes made in the spinner itself, and MoveCursor repaints once on its
			// own.
			if ( !this.onlyViewUpdate ) {
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}

		private void itmSaveAsImageFile_Click( [In] Object sender, [In] EventArgs e ) {
			Size drawSize_ = this.cntMain.ContentPanel.Size;
			// The saved image matches the screen: it is drawn at the plot panel's current pixel
			// size.
			Bitmap bitmap_ = this.MakeBitmap( drawSize_ );
			Caldafen.Image.Variety.SaveAsImageFile( bitmap_ );
			bitmap_.Dispose();
		}
		private void itmSaveAsCsvFile_Click( [In] Object sender, [In] EventArgs e ) {
			String[] titleArray_;
			{
				String[] xTitleArray_ = new String[] { "X", "Intensity" };
				String[] yTitleArray_ = new String[] { "Y", "Intensity" };
				// The first column heading follows the selected profile's orientation, "X" for
				// column-wise and "Y" for row-wise sampling.
				if ( this.isX[ this.GetSelectedLoi() ] ) {
					titleArray_ = xTitleArray_;
				}
				else {
					titleArray_ = yTitleArray_;
				}
			}
			Int32 selectedLoi_ = this.GetSelectedLoi();
			PointD[] profile_ = this.profiles[ selectedLoi_ ];
			Int32 profileLength_ = profile_.Length;
			Int32[] coordinateArray_ = new Int32[ profileLength_ ];
			Double[] intensityArray_ = new Double[ profileLength_ ];
			{
				Int32 i_;
				for ( i_ = 0; i_ < profile_.Length; ++i_ ) {
					// Profile X values hold whole pixel coordinates stored as doubles, so the cast
					// to Int32 loses nothing.
					coordinateArray_[ i_ ] = ( Int32 ) profile_[ i_ ].X;
					intensityArray_[ i_ ] = profile_[ i_ ].Y;
				}
			}
			// The two arrays are passed as the CSV columns, coordinate first and intensity second,
			// with one row per sample.
			Object[] dataArray_ = new Object[] { coordinateArray_, intensityArray_ };
			Caldafen.Common.General.SaveAsCsvFile( titleArray_, dataArray_ );
		}

		private void itmPageSetup_Click( [In] Object sender, [In] EventArgs e ) {
			this.PageSetup();
		}
		private void itmPrintPreview_Click( [In] Object sender, [In] EventArgs e ) {
			this.PrintPreview();
		}
		private void itmPrint_Click( [In] Object sender, [In] EventArgs e ) {
			this.Print();
		}

		private void itmExit_Click( [In] Object sender, [In] EventArgs e ) {
			// Closing this way still raises FormClosing, so the configuration is saved.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}
		private void itmCopyImageToClipboard_Click( [In] Object sender, [In] EventArgs e ) {
			Size drawSize_ = this.cntMain.ContentPanel.Size;
			System.Windows.Forms.Clipboard.SetImage( this.MakeBitmap( drawSize_ ) );
		}

		private void itmBackColor_Click( [In] Object sender, [In] EventArgs e ) {
			// Colours are stored in config as packed ARGB integers and converted with FromArgb and
			// ToArgb; the plot is repainted only when the dialog is confirmed. The other colour
			// items below work the same way.
			System.Drawing.Color color_ = System.Drawing.Color.FromArgb( this.config.BackColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref color_ ) ) {
				this.config.BackColor = color_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}
		private void itmGraphColor_Click( [In] Object sender, [In] EventArgs e ) {
			System.Drawing.Color color_ = System.Drawing.Color.FromArgb( this.config.GraphColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref color_ ) ) {
				this.config.GraphColor = color_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}
		private void itmGridColor_Click( [In] Object sender, [In] EventArgs e ) {
			System.Drawing.Color gridColor_ = System.Drawing.Color.FromArgb( this.config.GridColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref gridColor_ ) ) {
				this.config.GridColor = gridColor_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}
		private void itmTickMarkLabelColor_Click( [In] Object sender, [In] EventArgs e ) {
			Color color_ = System.Drawing.Color.FromArgb( this.config.TickMarkLabelColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref color_ ) ) {
				this.config.TickMarkLabelColor = color_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}
		private void itmAxesLabelColor_Click( [In] Object sender, [In] EventArgs e ) {
			System.Drawing.Color color_ = System.Drawing.Color.FromArgb( this.config.AxesLabelColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref color_ ) ) {
				this.config.AxesLabelColor = color_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}
		private void itmCursorColor_Click( Object sender, [In] EventArgs e ) {
			System.Drawing.Color color_ = System.Drawing.Color.FromArgb( this.config.CursorColor );
			if ( Caldafen.Image.Variety.ShowColorDialog( ref color_ ) ) {
				this.config.CursorColor = color_.ToArgb();
				// 重新繪圖
				this.cntMain.ContentPanel.Invalidate();
			}
		}

		private void itmGraphOpacity_Click( [In] Object sender, [In] EventArgs e ) {
			// The dialog reports changes through GraphOpacityChangedHandler, which writes config
			// and repaints.
			GraphOpacitySetup draw_ = new GraphOpacitySetup( this.config.GraphOpacity, this.GraphOpacityChangedHandler );
			draw_.ShowDialog();
		}

		/// <summary>
		/// Returns the index of the first checked LOI button, or 0 when none is checked.
		/// </summary>
		private Int32 GetSelectedLoi() {
			Int32 idx_;
			for ( idx_ = 0; idx_ < this.loiButtons.Length; ++idx_ ) {
				if ( this.loiButtons[ idx_ ].Checked ) {
					return idx_;
				}
			}
			return 0;
		}
		private void SetCursorFeature() {
			Int32 selectedLoi_ = this.GetSelectedLoi();
			PointD[] profile_ = this.profiles[ selectedLoi_ ];
			// The spinner spans the first to last profile coordinate; a line sampled over columns
			// 10..50 gives a range of 10..50 with step 1 and no decimals.
			RangeD valueRange_ = new RangeD( profile_[ 0 ].X, profile_[ profile_.Length - 1 ].X );
			new Caldafen.Image.NumericUpDownFeature( valueRange_, 1, ViewFeature.decimalPlacesOfCursor ).Set( this.numCursor.NumericControl,
				this.tipLineProfileView );
			// Every time the range is set, the cursor is reset to the lowest coordinate.
			Decimal value_ = ( Decimal ) valueRange_.Lower;
			this.numCursor.NumericControl.Value = value_;
		}
		/// <summary>
		/// Treats each rectangle as a line from (Left, Top) to (Right, Bottom); since Right is X +
		/// Width, the width and height may be negative. Each line is sampled once per pixel along
		/// its longer axis, and equal lengths count as horizontal. Every profile stores
		/// (coordinate, intensity) pairs in increasing coordinate order.
		/// </summary>
		private void MakeProfiles( [In] Caldafen.Image.SimpleImage image, [In] Rectangle[] loiList ) {
			Size pixelSize_ = image.PixelSize;
			Int32 imageWidth_ = pixelSize_.Width;
			this.isX = new Boolean[ loiList.Length ];
			this.profiles = new PointD[ loiList.Length ][];
			{
				Double[] imageBuffer_ = image.Data;
				Int32 index_;
				for ( index_ = 0; index_ < loiList.Length; ++index_ ) {
					Rectangle loi_ = loiList[ index_ ];
					Int32 width_ = loi_.Width;
					Int32 height_ = loi_.Height;
					Point loiLocation_ = loi_.Location;
					// The far corner of the rectangle is the line's second endpoint.
					Point loiStartAnchor_ = new Point( loi_.Right, loi_.Bottom );
					Int32 left_ = loiLocation_.X;
					Int32 top_ = loiLocation_.Y;
					Int32 right_ = loiStartAnchor_.X;
					Int32 bottom_ = loiStartAnchor_.Y;
					if ( Math.Abs( width_ ) >= Math.Abs( height_ ) ) {
						this.isX[ index_ ] = true;
						// Swapping the endpoints makes the loop run left to right. For example,
						// Location (30,5) with Width -20 and Height 3 gives Right 10 and Bottom 8,
						// so after the swap left is 10, top is 8, right is 30 and bottom is 5.
						if ( left_ > right_ ) {
							left_ = loiStartAnchor_.X;
							top_ = loiStartAnchor_.Y;
							right_ = loiLocation_.X;
							bottom_ = loiLocation_.Y;
						}
						// One sample per column, both ends included; columns 10..30 give 21
						// points.
						PointD[] lineProfile_ = new PointD[ ( right_ - left_ ) + 1 ];
						Range yRange_ = new Range( top_, bottom_ );
						Range xCandidate_ = new Range( left_, right_ );
						// Maps each column of the line to the row it passes through, so XToF gives
						// the sample row for a given column.
						IntToIntMap xToY_ = new IntToIntMap( xCandidate_, yRange_ );
						PointD value_;
						Int32 i_;
						Int32 j_;
						// j_ starts at -left_, so j_ + i_ is the zero-based slot in the profile.
						// The image buffer is row-major, so the pixel at (column, row) sits at row
						// * width + column.
						for ( i_ = left_, j_ = -left_; i_ <= right_; ++i_ ) {
							Int32 indexOfImage_ = xToY_.XToF( i_ );
							value_ = new PointD( i_, imageBuffer_[ indexOfImage_ * imageWidth_ + i_ ] );
							lineProfile_[ j_ + i_ ] = value_;
						}
						this.profiles[ index_ ] = lineProfile_;
					}
					else {
						this.isX[ index_ ] = false;
						// Same swap as the horizontal case, here so the loop runs top to bottom.
						if ( top_ > bottom_ ) {
							left_ = loiStartAnchor_.X;
							top_ = loiStartAnchor_.Y;
							right_ = loiLocation_.X;
							bottom_ = loiLocation_.Y;
						}
						PointD[] lineProfile_ = new PointD[ ( bottom_ - top_ ) + 1 ];
						Range xRange_ = new Range( left_, right_ );
						Range yRange_ = new Range( top_, bottom_ );
						IntToIntMap yToX_ = new IntToIntMap( yRange_, xRange_ );
						PointD value_;
						Int32 i_;
						Int32 j_;
						Int32 indexOfImage_;
						// indexOfImage_ starts at the first pixel of row top_ and moves down one
						// row per step; XToF supplies the column to add within that row.
						for ( i_ = top_, indexOfImage_ = top_ * imageWidth_, j_ = -top_; i_ <= bottom_; ++i_ ) {
							Int32 xLocation_ = yToX_.XToF( i_ );
							value_ = new PointD( i_, imageBuffer_[ indexOfImage_ + xLocation_ ] );
							lineProfile_[ j_ + i_ ] = value_;
							indexOfImage_ = indexOfImage_ + imageWidth_;
						}
						this.profiles[ index_ ] = lineProfile_;
					}
				}
			}
		}
		/// <summary>
		/// Draws the selected profile into a new 24-bit bitmap of the given size, and the caller
		/// owns and disposes the result. The plot frame comes from CalcGraphArea, and all positions
		/// are computed fresh on each call from the current config and cursor value.
		/// </summary>
		private Bitmap MakeBitmap( [In] Size pixelSize ) {
			Bitmap retValue = new Bitmap( pixelSize.Width, pixelSize.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb );
			Graphics g = System.Drawing.Graphics.FromImage( retValue );
			Font textFont_ = System.Windows.Forms.Control.DefaultFont;
			StringFormat farLeftFormat_ = new StringFormat();
			farLeftFormat_.Alignment = StringAlignment.Far;
			StringFormat nearRightFormat_ = new StringFormat();
			nearRightFormat_.Alignment = StringAlignment.Near;
			StringFormat centerCenterFormat_ = new StringFormat();
			centerCenterFormat_.Alignment = StringAlignment.Center;
			Rectangle graphArea_ = Caldafen.Image.GraphDrawing.CalcGraphArea( pixelSize );

			Int32 selectedLoi_ = this.GetSelectedLoi();
			PointD[] profile_ = this.profiles[ selectedLoi_ ];
			Int32 profileLength_ = profile_.Length;
			Double[] valueArray_ = new Double[ profileLength_ ];
			{
				Int32 idx_;
				for ( idx_ = 0; idx_ < profile_.Length; ++idx_ ) {
					valueArray_[ idx_ ] = profile_[ idx_ ].Y;
				}
			}
			Range pixelRange_ = new Range( graphArea_.Left, graphArea_.Right );
			// Coordinates run from the profile's first to last sample and map linearly onto the
			// frame's left to right pixels.
			Range indexRange_ = new Range( ( Int32 ) profile_[ 0 ].X, ( Int32 ) profile_[ profile_.Length - 1 ].X );
			IntToIntMap indexToPixel_ = new IntToIntMap( indexRange_, pixelRange_ );
			RangeD valueRange_ = Caldafen.Common.General.GetMinAndMaxValues( valueArray_ );
			// A flat profile would give a zero-height value range; widening it by one keeps the
			// mapping defined. For example, all intensities of 7 give 7..8, and the curve lies on
			// the bottom edge.
			if ( valueRange_.Difference == 0 ) {
				valueRange_.Upper = valueRange_.Lower + 1;
			}
			// The pixel range runs from bottom to top, so larger intensities are drawn higher.
			Range yRange_ = new Range( graphArea_.Bottom, graphArea_.Top );
			DblToIntMap valueToPixel_ = new DblToIntMap( valueRange_, yRange_ );
			System.Drawing.Color backColor_ = System.Drawing.Color.FromArgb( this.config.BackColor );
			g.Clear( backColor_ );
			System.Drawing.SolidBrush markLabelColor_ = new SolidBrush( System.Drawing.Color.FromArgb( this.config.TickMarkLabelColor ) );
			System.Drawing.Pen gridPen_ = new System.Drawing.Pen( System.Drawing.Color.FromArgb( this.config.GridColor ) );
			gridPen_.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;

			// 畫格線和標記。
			Double[] axisTickMarkList_ = Caldafen.Image.GraphDrawing.MakeTickMarkList( indexToPixel_.X );
			Int32 indexOfTickMark_;
			for ( indexOfTickMark_ = 0; indexOfTickMark_ < axisTickMarkList_.Length; ++indexOfTickMark_ ) {
				Int32 value_ = ( Int32 ) axisTickMarkList_[ indexOfTickMark_ ];
				Int32 currentXPixel_ = indexToPixel_.XToF( value_ );
				// Only inner ticks get a dotted grid line, while the end ticks get just a label;
				// the solid frame is drawn afterwards.
				Boolean isMiddleXTick_ = ( indexOfTickMark_ > 0 ) && ( indexOfTickMark_ < ( axisTickMarkList_.Length - 1 ) );
				if ( isMiddleXTick_ ) {
					g.DrawLine( gridPen_, currentXPixel_, graphArea_.Top, currentXPixel_, graphArea_.Bottom );
				}

				// Coordinate labels are centred on their tick, one pixel below the frame.
				Single yPixel_ = graphArea_.Bottom + 1;
				String labelText_ = value_.ToString();
				g.DrawString( labelText_, textFont_, markLabelColor_, currentXPixel_, yPixel_, centerCenterFormat_ );
			}
			// Keeps the top edge of the last drawn intensity label, which is used to skip labels
			// that would overlap it.
			Single latestYPixel_ = 0;
			Double[] axisTickMarkList2_ = Caldafen.Image.GraphDrawing.MakeTickMarkList( valueToPixel_.X );
			Int32 secondIndexOfTickMark_;
			for ( secondIndexOfTickMark_ = 0; secondIndexOfTickMark_ < axisTickMarkList2_.Length; ++secondIndexOfTickMark_ ) {
				Double value_ = axisTickMarkList2_[ secondIndexOfTickMark_ ];
				Int32 currentYPixel_ = valueToPixel_.XToF( value_ );
				Boolean isMiddleYTick_ = ( secondIndexOfTickMark_ > 0 ) && ( secondIndexOfTickMark_ < ( axisTickMarkList2_.Length - 1 ) );
				if ( isMiddleYTick_ ) {
					g.DrawLine( gridPen_, graphArea_.Left, currentYPixel_, graphArea_.Right, currentYPixel_ );
				}

				{
					SizeF textSpace_;
					Single xPixel_;
					Single yPixel_;
					{
						String labelText_ = value_.ToString();
						textSpace_ = g.MeasureString( labelText_, textFont_ );
						xPixel_ = graphArea_.Left - 1;
						Single textHeight_ = textSpace_.Height * 0.5f;
						yPixel_ = currentYPixel_ - textHeight_;
						// The first label is always drawn; each later label is drawn only if its
						// bottom edge lies above the last drawn label's top. For example, with a
						// text height of 14 and the last label's top at 193, a tick at pixel 195
						// (bottom 202) is skipped, while one at 180 (bottom 187) is drawn.
						if ( 0 == secondIndexOfTickMark_ ) {
							latestYPixel_ = yPixel_;
							g.DrawString( labelText_, textFont_, markLabelColor_, xPixel_, yPixel_, farLeftFormat_ );
						}
						else {
							Single currentYPixelAdd_ = currentYPixel_ + textHeight_;
							if ( currentYPixelAdd_ < latestYPixel_ ) {
								g.DrawString( labelText_, textFont_, markLabelColor_, xPixel_, yPixel_, farLeftFormat_ );
								latestYPixel_ = yPixel_;
							}
						}
					}
				}
			}
			// 畫網格。
			gridPen_.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			// The solid frame goes on after the dotted grid so it covers the grid ends.
			g.DrawRectangle( gridPen_, graphArea_ );

			// 畫 Curve
			PointD currentValue_;
			// The curve starts at the first sample, and each loop step joins the previous point to
			// the next one.
			Int32 curveXPixel_ = indexToPixel_.XToF( ( Int32 ) profile_[ 0 ].X );
			Int32 curveYPixel_ = valueToPixel_.XToF( profile_[ 0 ].Y );
			PointD[] curve_ = profile_;
			Single opacity_ = this.config.GraphOpacity;
			// The ratio from ToRatio is scaled to an alpha of 0..255 and rounded; a ratio of 0.4
			// gives 102.
			Int32 opacityAlpha_ = Caldafen.Common.General.Round( Caldafen.Common.General.ToRatio( opacity_ ) * 255 );
			System.Drawing.Color graphColor_ = System.Drawing.Color.FromArgb( this.config.GraphColor );
			System.Drawing.Pen linePen_ = new System.Drawing.Pen( System.Drawing.Color.FromArgb( opacityAlpha_, graphColor_ ) );
			Int32 i_;
			for ( i_ = 1; i_ < curve_.Length; ++i_ ) {
				currentValue_ = curve_[ i_ ];
				Int32 prevXPixel_ = curveXPixel_;
				Int32 prevYPixel_ = curveYPixel_;
				curveXPixel_ = indexToPixel_.XToF( ( Int32 ) currentValue_.X );
				curveYPixel_ = valueToPixel_.XToF( currentValue_.Y );
				g.DrawLine( linePen_, prevXPixel_, prevYPixel_, curveXPixel_, curveYPixel_ );
			}
			System.Drawing.SolidBrush axesLabelColor_ = new SolidBrush( System.Drawing.Color.FromArgb( this.config.AxesLabelColor ) );
			String indexAxisName_ = null;
			if ( this.isX[ selectedLoi_ ] ) {
				indexAxisName_ = "X";
			}
			else {
				indexAxisName_ = "Y";
			}
			g.MeasureString( indexAxisName_, textFont_ );
			SizeF intensityNameSpace_ = g.MeasureString( "Intensity", textFont_ );
			Double bottomValue_ = graphArea_.Bottom;
			{
				// The axis name sits at the frame's right edge, one text height below the frame
				// bottom, clear of the tick labels.
				Single yPixel_ = ( Single ) ( intensityNameSpace_.Height + bottomValue_ );
				g.DrawString( indexAxisName_, textFont_, axesLabelColor_, graphArea_.Right, yPixel_, nearRightFormat_ );
			}
			Single leftValue_ = graphArea_.Left;
			Double topValue_ = graphArea_.Top;
			{
				// The intensity axis name is placed 1.5 text heights above the frame's top-left
				// corner.
				Single yPixel_ = ( Single ) ( topValue_ - intensityNameSpace_.Height * 1.5 );
				g.DrawString( "Intensity", textFont_, axesLabelColor_, leftValue_, yPixel_, farLeftFormat_ );
			}
			System.Drawing.Pen cursorPen_ = new System.Drawing.Pen( System.Drawing.Color.FromArgb( this.config.CursorColor ) );
			// The spinner has no decimals, so the cast gives the exact cursor coordinate, shown as
			// a full-height vertical line.
			Int32 valueX_ = ( Int32 ) this.numCursor.NumericControl.Value;
			{
				Int32 cursorPixel_ = indexToPixel_.XToF( valueX_ );
				g.DrawLine( cursorPen_, cursorPixel_, graphArea_.Top, cursorPixel_, graphArea_.Bottom );
			}
			System.Drawing.SolidBrush cursorLabelColor_ = new SolidBrush( System.Drawing.Color.FromArgb( this.config.CursorColor ) );
			{
				// Converts the cursor coordinate to a profile slot; with a first coordinate of 10
				// and the cursor at 25, slot 15 is read. The spinner range set by SetCursorFeature
				// keeps the cursor inside the profile.
				Int32 indexOfValue_ = valueX_ - ( Int32 ) profile_[ 0 ].X;
				Double cursorIntensity_ = profile_[ indexOfValue_ ].Y;
				String currentCursor_ = String.Format( "Cursor: {0:d}, {1:g5}", valueX_, cursorIntensity_ );
				Double lockInPeriod_ = this.msLockInPeriod;
				if ( lockInPeriod_ > 0 ) {
					// With a positive lock-in period the cursor value is shifted by pi and scaled
					// by period over 2*pi; for example a value of 0 with a 20 ms period gives (0 +
					// pi) * 20 / (2 * pi) = 10. The shown cursorIntensity_ is the raw profile intensity, so
					// the bracketed number only means something when the intensities are phases in
					// radians.
					Double phaseTime_ = ( cursorIntensity_ + Math.PI ) * lockInPeriod_ / ( 2.0 * Math.PI );
					currentCursor_ = String.Format( "Cursor: {0:d}, {1:g5} [{2:g5}]", valueX_, cursorIntensity_, phaseTime_ );
				}
				SizeF cursorSpace_ = g.MeasureString( currentCursor_, textFont_ );
				Single right_ = graphArea_.Right;
				// The cursor readout is right-aligned to the frame's right edge, just above its
				// top.
				Single top_ = ( Single ) ( topValue_ - cursorSpace_.Height );
				g.DrawString( currentCursor_, textFont_, cursorLabelColor_, right_, top_, farLeftFormat_ );
			}
			// Every GDI object created here is released; DefaultFont is shared and is not
			// disposed.
			cursorLabelColor_.Dispose();
			cursorPen_.Dispose();
			axesLabelColor_.Dispose();
			linePen_.Dispose();
			gridPen_.Dispose();
			markLabelColor_.Dispose();
			centerCenterFormat_.Dispose();
			nearRightFormat_.Dispose();
			farLeftFormat_.Dispose();
			g.Dispose();
			return retValue;
		}
		private void PrintBitmapHandler( [In, Out] PrintBitmapEventArgs e ) {
			Size pixelSize_ = this.cntMain.ContentPanel.Size;
			Bitmap bitmap_ = this.MakeBitmap( pixelSize_ );
			// The print image is rendered at the plot panel's on-screen size.
			e.PrintImage = bitmap_;
		}
		private void GraphOpacityChangedHandler( [In] Int32 graphOpacity ) {
			// Configuration
			this.config.GraphOpacity = graphOpacity;
			// redraw.
			this.cntMain.ContentPanel.Invalidate();
		}
		private void MoveCursor( [In] MouseEventArgs e ) {
			// Repeats MakeBitmap's coordinate-to-pixel mapping for the current panel size, so a
			// click lands on the coordinate drawn under it. FToXWithLimit inverts that mapping for
			// the mouse X position.
			Size contentSize_ = this.cntMain.ContentPanel.Size;
			Rectangle graphArea_ = Caldafen.Image.GraphDrawing.CalcGraphArea( contentSize_ );
			Int32 selectedCurveIndex_ = this.GetSelectedLoi();
			PointD[] profile_ = this.profiles[ selectedCurveIndex_ ];
			Range pixelRange_ = new Range( graphArea_.Left, graphArea_.Right );
			Range indexRange_ = new Range( ( Int32 ) profile_[ 0 ].X, ( Int32 ) profile_[ profile_.Length - 1 ].X );
			IntToIntMap indexToPixel_ = new IntToIntMap( indexRange_, pixelRange_ );
			Point pointToLocation_ = e.Location;
			Int32 pointToX_ = pointToLocation_.X;
			Int32 indexOfPixel_ = indexToPixel_.FToXWithLimit( pointToX_ );
			// Raising this flag around the spinner write stops CursorValueChangedHandler from
			// repainting, so only the Invalidate below repaints.
			this.onlyViewUpdate = true;
			Decimal value_ = indexOfPixel_;
			this.numCursor.NumericControl.Value = value_;
			this.onlyViewUpdate = false;
			this.cntMain.ContentPanel.Invalidate();
		}

		// From Designer
		private void DisposeComponents() {
			// The container holds the components registered with it, including the tooltip and the
			// data context menu.
			System.ComponentModel.IContainer components_ = this.components;
			if ( components_ != null ) {
				components_.Dispose();
			}
		}
		// From Designer
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources_ = new System.ComponentModel.ComponentResourceManager( typeof( LineProfileView ) );
			this.cntMain = new System.Windows.Forms.ToolStripContainer();
			this.mnuMainMenu = new System.Windows.Forms.MenuStrip();
			this.itmFile = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSaveAsImageFile = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSaveAsCsvFile = new System.Windows.Forms.ToolStripMenuItem();
			this.sepSaveAsCsvFile = new System.Windows.Forms.ToolStripSeparator();
			this.itmPageSetup = new System.Windows.Forms.ToolStripMenuItem();
			this.itmPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.itmPrint = new System.Windows.Forms.ToolStripMenuItem();
			this.sepPrint = new System.Windows.Forms.ToolStripSeparator();
			this.itmExit = new System.Windows.Forms.ToolStripMenuItem();
			this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.itmBackColor = new System.Windows.Forms.ToolStripMenuItem();
			this.itmGraphColor = new System.Windows.Forms.ToolStripMenuItem();
			this.itmGridColor = new System.Windows.Forms.ToolStripMenuItem();
			this.itmTickMarkLabelColor = new System.Windows.Forms.ToolStripMenuItem();
			this.itmAxesLabelColor = new System.Windows.Forms.ToolStripMenuItem();
			this.itmCursorColor = new System.Windows.Forms.ToolStripMenuItem();
			this.sepCursorColor = new System.Windows.Forms.ToolStripSeparator();
			this.itmGraphOpacity = new System.Windows.Forms.ToolStripMenuItem();
			this.tolFile = new System.Windows.Forms.ToolStrip();
			this.btnSaveAsImgeFile = new System.Windows.Forms.ToolStripButton();
			this.btnSaveAsCsvFile = new System.Windows.Forms.ToolStripButton();
			this.tspSaveAsCsvFile = new System.Windows.Forms.ToolStripSeparator();
			this.btnPageSetup = new System.Windows.Forms.ToolStripButton();
			this.btnPrintPreview = new System.Windows.Forms.ToolStripButton();
			this.btnPrint = new System.Windows.Forms.ToolStripButton();
			this.tolLoiSelection = new System.Windows.Forms.ToolStrip();
			this.btnLoi1 = new System.Windows.Forms.ToolStripButton();
			this.btnLoi2 = new System.Windows.Forms.ToolStripButton();
			this.btnLoi3 = new System.Windows.Forms.ToolStripButton();
			this.btnLoi4 = new System.Windows.Forms.ToolStripButton();
			this.tolCursor = new System.Windows.Forms.ToolStrip();
			this.lblCursor = new System.Windows.Forms.ToolStripLabel();
			this.tipLineProfileView = new System.Windows.Forms.ToolTip( this.components );
			this.mnuData = new System.Windows.Forms.ContextMenuStrip( this.components );
			this.itmSaveAsImageFileShortcut = new System.Windows.Forms.ToolStripMenuItem();
			this.itmSaveAsCsvFileShortcut = new System.Windows.Forms.ToolStripMenuItem();
			this.sepSaveAsCsvFileShortcut = new System.Windows.Forms.ToolStripSeparator();
			this.itmCopyImageToClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.cntMain.TopToolStripPanel.SuspendLayout();
			this.cntMain.SuspendLayout();
			this.mnuMainMenu.SuspendLayout();
			this.tolFile.SuspendLayout();
			this.tolLoiSelection.SuspendLayout();
			this.tolCursor.SuspendLayout();
			this.mnuData.SuspendLayout();
			this.SuspendLayout();
			// 
			// cntMain
			// 
			// 
			// cntMain.ContentPanel
			// 
			this.cntMain.ContentPanel.BackColor = System.Drawing.Color.Transparent;
			this.cntMain.ContentPanel.Size = new System.Drawing.Size( 484, 338 );
			this.cntMain.ContentPanel.Paint += new System.Windows.Forms.PaintEventHandler( this.cntMain_ContentPanel_Paint );
			this.cntMain.ContentPanel.MouseDown += new System.Windows.Forms.MouseEventHandler( this.cntMain_ContentPanel_MouseDown );
			this.cntMain.ContentPanel.MouseMove += new System.Windows.Forms.MouseEventHandler( this.cntMain_ContentPanel_MouseMove );
			this.cntMain.ContentPanel.MouseUp += new System.Windows.Forms.MouseEventHandler( this.cntMain_ContentPanel_MouseUp );
			this.cntMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.cntMain.Location = new System.Drawing.Point( 0, 0 );
			this.cntMain.Name = "cntMain";
			this.cntMain.Size = new System.Drawing.Size( 484, 412 );
			this.cntMain.TabIndex = 0;
			// 
			// cntMain.TopToolStripPanel
			// 
			this.cntMain.TopToolStripPanel.Controls.Add( this.mnuMainMenu );
			this.cntMain.TopToolStripPanel.Controls.Add( this.tolFile );
			this.cntMain.TopToolStripPanel.Controls.Add( this.tolLoiSelection );
			this.cntMain.TopToolStripPanel.Controls.Add( this.tolCursor );
			// 
			// mnuMainMenu
			// 
			this.mnuMainMenu.Dock = System.Windows.Forms.DockStyle.None;
			this.mnuMainMenu.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.itmFile,
            this.viewToolStripMenuItem} );
			this.mnuMainMenu.Location = new System.Drawing.Point( 0, 0 );
			this.mnuMainMenu.Name = "mnuMainMenu";
			this.mnuMainMenu.Size = new System.Drawing.Size( 484, 24 );
			this.mnuMainMenu.TabIndex = 0;
			// 
			// itmFile
			// 
			this.itmFile.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.itmSaveAsImageFile,
            this.itmSaveAsCsvFile,
            this.sepSaveAsCsvFile,
            this.itmPageSetup,
            this.itmPrintPreview,
            this.itmPrint,
            this.sepPrint,
            this.itmExit} );
			this.itmFile.Name = "itmFile";
			this.itmFile.Size = new System.Drawing.Size( 37, 20 );
			this.itmFile.Text = "&File";
			// 
			// itmSaveAsImageFile
			// 
			this.itmSaveAsImageFile.Name = "itmSaveAsImageFile";
			this.itmSaveAsImageFile.ShortcutKeys = ( ( System.Windows.Forms.Keys ) ( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S ) ) );
			this.itmSaveAsImageFile.Size = new System.Drawing.Size( 216, 22 );
			this.itmSaveAsImageFile.Text = "&Save as Image File...";
			this.itmSaveAsImageFile.Click += new System.EventHandler( this.itmSaveAsImageFile_Click );
			// 
			// itmSaveAsCsvFile
			// 
			this.itmSaveAsCsvFile.Name = "itmSaveAsCsvFile";
			this.itmSaveAsCsvFile.Size = new System.Drawing.Size( 216, 22 );
			this.itmSaveAsCsvFile.Text = "Save &as CSV File...";
			this.itmSaveAsCsvFile.Click += new System.EventHandler( this.itmSaveAsCsvFile_Click );
			// 
			// sepSaveAsCsvFile
			// 
			this.sepSaveAsCsvFile.Name = "sepSaveAsCsvFile";
			this.sepSaveAsCsvFile.Size = new System.Drawing.Size( 213, 6 );
			// 
			// itmPageSetup
			// 
			this.itmPageSetup.Name = "itmPageSetup";
			this.itmPageSetup.Size = new System.Drawing.Size( 216, 22 );
			this.itmPageSetup.Text = "Page Set&up...";
			this.itmPageSetup.Click += new System.EventHandler( this.itmPageSetup_Click );
			// 
			// itmPrintPreview
			// 
			this.itmPrintPreview.Name = "itmPrintPreview";
			this.itmPrintPreview.Size = new System.Drawing.Size( 216, 22 );
			this.itmPrintPreview.Text = "Print Pre&view...";
			this.itmPrintPreview.Click += new System.EventHandler( this.itmPrintPreview_Click );
			// 
			// itmPrint
			// 
			this.itmPrint.Name = "itmPrint";
			this.itmPrint.ShortcutKeys = ( ( System.Windows.Forms.Keys ) ( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P ) ) );
			this.itmPrint.Size = new System.Drawing.Size( 216, 22 );
			this.itmPrint.Text = "&Print...";
			this.itmPrint.Click += new System.EventHandler( this.itmPrint_Click );
			// 
			// sepPrint
			// 
			this.sepPrint.Name = "sepPrint";
			this.sepPrint.Size = new System.Drawing.Size( 213, 6 );
			// 
			// itmExit
			// 
			this.itmExit.Name = "itmExit";
			this.itmExit.ShortcutKeys = ( ( System.Windows.Forms.Keys ) ( ( System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt ) ) );
			this.itmExit.Size = new System.Drawing.Size( 216, 22 );
			this.itmExit.Text = "E&xit";
			this.itmExit.Click += new System.EventHandler( this.itmExit_Click );
			// 
			// viewToolStripMenuItem
			// 
			this.viewToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.itmBackColor,
            this.itmGraphColor,
            this.itmGridColor,
            this.itmTickMarkLabelColor,
            this.itmAxesLabelColor,
            this.itmCursorColor,
            this.sepCursorColor,
            this.itmGraphOpacity} );
			this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
			this.viewToolStripMenuItem.Size = new System.Drawing.Size( 44, 20 );
			this.viewToolStripMenuItem.Text = "&View";
			// 
			// itmBackColor
			// 
			this.itmBackColor.Name = "itmBackColor";
			this.itmBackColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmBackColor.Text = "&Back Color...";
			this.itmBackColor.Click += new System.EventHandler( this.itmBackColor_Click );
			// 
			// itmGraphColor
			// 
			this.itmGraphColor.Name = "itmGraphColor";
			this.itmGraphColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmGraphColor.Text = "&Graph Color...";
			this.itmGraphColor.Click += new System.EventHandler( this.itmGraphColor_Click );
			// 
			// itmGridColor
			// 
			this.itmGridColor.Name = "itmGridColor";
			this.itmGridColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmGridColor.Text = "G&rid Color...";
			this.itmGridColor.Click += new System.EventHandler( this.itmGridColor_Click );
			// 
			// itmTickMarkLabelColor
			// 
			this.itmTickMarkLabelColor.Name = "itmTickMarkLabelColor";
			this.itmTickMarkLabelColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmTickMarkLabelColor.Text = "Tick &Mark Label Color...";
			this.itmTickMarkLabelColor.Click += new System.EventHandler( this.itmTickMarkLabelColor_Click );
			// 
			// itmAxesLabelColor
			// 
			this.itmAxesLabelColor.Name = "itmAxesLabelColor";
			this.itmAxesLabelColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmAxesLabelColor.Text = "Coordinate &Axes Label Color...";
			this.itmAxesLabelColor.Click += new System.EventHandler( this.itmAxesLabelColor_Click );
			// 
			// itmCursorColor
			// 
			this.itmCursorColor.Name = "itmCursorColor";
			this.itmCursorColor.Size = new System.Drawing.Size( 230, 22 );
			this.itmCursorColor.Text = "&Cursor Color...";
			this.itmCursorColor.Click += new System.EventHandler( this.itmCursorColor_Click );
			// 
			// sepCursorColor
			// 
			this.sepCursorColor.Name = "sepCursorColor";
			this.sepCursorColor.Size = new System.Drawing.Size( 227, 6 );
			// 
			// itmGraphOpacity
			// 
			this.itmGraphOpacity.Name = "itmGraphOpacity";
			this.itmGraphOpacity.Size = new System.Drawing.Size( 230, 22 );
			this.itmGraphOpacity.Text = "Graph &Opacity...";
			this.itmGraphOpacity.Click += new System.EventHandler( this.itmGraphOpacity_Click );
			// 
			// tolFile
			// 
			this.tolFile.Dock = System.Windows.Forms.DockStyle.None;
			this.tolFile.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.btnSaveAsImgeFile,
            this.btnSaveAsCsvFile,
            this.tspSaveAsCsvFile,
            this.btnPageSetup,
            this.btnPrintPreview,
            this.btnPrint} );
			this.tolFile.Location = new System.Drawing.Point( 3, 24 );
			this.tolFile.Name = "tolFile";
			this.tolFile.Size = new System.Drawing.Size( 133, 25 );
			this.tolFile.TabIndex = 1;
			// 
			// btnSaveAsImgeFile
			// 
			this.btnSaveAsImgeFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveAsImgeFile.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnSaveAsImgeFile.Image" ) ) );
			this.btnSaveAsImgeFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveAsImgeFile.Name = "btnSaveAsImgeFile";
			this.btnSaveAsImgeFile.Size = new System.Drawing.Size( 23, 22 );
			this.btnSaveAsImgeFile.ToolTipText = "Save As Image File";
			this.btnSaveAsImgeFile.Click += new System.EventHandler( this.itmSaveAsImageFile_Click );
			// 
			// btnSaveAsCsvFile
			// 
			this.btnSaveAsCsvFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnSaveAsCsvFile.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnSaveAsCsvFile.Image" ) ) );
			this.btnSaveAsCsvFile.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnSaveAsCsvFile.Name = "btnSaveAsCsvFile";
			this.btnSaveAsCsvFile.Size = new System.Drawing.Size( 23, 22 );
			this.btnSaveAsCsvFile.ToolTipText = "Save As CSV File";
			this.btnSaveAsCsvFile.Click += new System.EventHandler( this.itmSaveAsCsvFile_Click );
			// 
			// tspSaveAsCsvFile
			// 
			this.tspSaveAsCsvFile.Name = "tspSaveAsCsvFile";
			this.tspSaveAsCsvFile.Size = new System.Drawing.Size( 6, 25 );
			// 
			// btnPageSetup
			// 
			this.btnPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPageSetup.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnPageSetup.Image" ) ) );
			this.btnPageSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPageSetup.Name = "btnPageSetup";
			this.btnPageSetup.Size = new System.Drawing.Size( 23, 22 );
			this.btnPageSetup.ToolTipText = "Page Setup";
			this.btnPageSetup.Click += new System.EventHandler( this.itmPageSetup_Click );
			// 
			// btnPrintPreview
			// 
			this.btnPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPrintPreview.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnPrintPreview.Image" ) ) );
			this.btnPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPrintPreview.Name = "btnPrintPreview";
			this.btnPrintPreview.Size = new System.Drawing.Size( 23, 22 );
			this.btnPrintPreview.ToolTipText = "Print Preview";
			this.btnPrintPreview.Click += new System.EventHandler( this.itmPrintPreview_Click );
			// 
			// btnPrint
			// 
			this.btnPrint.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnPrint.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnPrint.Image" ) ) );
			this.btnPrint.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.Size = new System.Drawing.Size( 23, 22 );
			this.btnPrint.ToolTipText = "Print";
			this.btnPrint.Click += new System.EventHandler( this.itmPrint_Click );
			// 
			// tolLoiSelection
			// 
			this.tolLoiSelection.Dock = System.Windows.Forms.DockStyle.None;
			this.tolLoiSelection.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.btnLoi1,
            this.btnLoi2,
            this.btnLoi3,
            this.btnLoi4} );
			this.tolLoiSelection.Location = new System.Drawing.Point( 136, 24 );
			this.tolLoiSelection.Name = "tolLoiSelection";
			this.tolLoiSelection.Size = new System.Drawing.Size( 152, 25 );
			this.tolLoiSelection.TabIndex = 2;
			// 
			// btnLoi1
			// 
			this.btnLoi1.Checked = true;
			this.btnLoi1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.btnLoi1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnLoi1.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnLoi1.Image" ) ) );
			this.btnLoi1.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLoi1.Name = "btnLoi1";
			this.btnLoi1.Size = new System.Drawing.Size( 35, 22 );
			this.btnLoi1.Text = "LOI1";
			this.btnLoi1.Click += new System.EventHandler( this.btnLoi1_Click );
			// 
			// btnLoi2
			// 
			this.btnLoi2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnLoi2.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnLoi2.Image" ) ) );
			this.btnLoi2.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLoi2.Name = "btnLoi2";
			this.btnLoi2.Size = new System.Drawing.Size( 35, 22 );
			this.btnLoi2.Text = "LOI2";
			this.btnLoi2.Click += new System.EventHandler( this.btnLoi2_Click );
			// 
			// btnLoi3
			// 
			this.btnLoi3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnLoi3.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnLoi3.Image" ) ) );
			this.btnLoi3.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLoi3.Name = "btnLoi3";
			this.btnLoi3.Size = new System.Drawing.Size( 35, 22 );
			this.btnLoi3.Text = "LOI3";
			this.btnLoi3.Click += new System.EventHandler( this.btnLoi3_Click );
			// 
			// btnLoi4
			// 
			this.btnLoi4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.btnLoi4.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "btnLoi4.Image" ) ) );
			this.btnLoi4.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLoi4.Name = "btnLoi4";
			this.btnLoi4.Size = new System.Drawing.Size( 35, 22 );
			this.btnLoi4.Text = "LOI4";
			this.btnLoi4.Click += new System.EventHandler( this.btnLoi4_Click );
			// 
			// tolCursor
			// 
			this.tolCursor.Dock = System.Windows.Forms.DockStyle.None;
			this.tolCursor.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.lblCursor} );
			this.tolCursor.Location = new System.Drawing.Point( 122, 49 );
			this.tolCursor.Name = "tolCursor";
			this.tolCursor.Size = new System.Drawing.Size( 28, 25 );
			this.tolCursor.TabIndex = 3;
			// 
			// lblCursor
			// 
			this.lblCursor.Image = ( ( System.Drawing.Image ) ( resources_.GetObject( "lblCursor.Image" ) ) );
			this.lblCursor.Name = "lblCursor";
			this.lblCursor.Size = new System.Drawing.Size( 16, 22 );
			// 
			// mnuData
			// 
			this.mnuData.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.itmSaveAsImageFileShortcut,
            this.itmSaveAsCsvFileShortcut,
            this.sepSaveAsCsvFileShortcut,
            this.itmCopyImageToClipboard} );
			this.mnuData.Name = "mnuMeasurementData";
			this.mnuData.Size = new System.Drawing.Size( 245, 98 );
			// 
			// itmSaveAsImageFileShortcut
			// 
			this.itmSaveAsImageFileShortcut.Name = "itmSaveAsImageFileShortcut";
			this.itmSaveAsImageFileShortcut.ShortcutKeys = ( ( System.Windows.Forms.Keys ) ( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S ) ) );
			this.itmSaveAsImageFileShortcut.Size = new System.Drawing.Size( 244, 22 );
			this.itmSaveAsImageFileShortcut.Text = "&Save as Image File...";
			this.itmSaveAsImageFileShortcut.Click += new System.EventHandler( this.itmSaveAsImageFile_Click );
			// 
			// itmSaveAsCsvFileShortcut
			// 
			this.itmSaveAsCsvFileShortcut.Name = "itmSaveAsCsvFileShortcut";
			this.itmSaveAsCsvFileShortcut.Size = new System.Drawing.Size( 244, 22 );
			this.itmSaveAsCsvFileShortcut.Text = "Save &as CSV File...";
			this.itmSaveAsCsvFileShortcut.Click += new System.EventHandler( this.itmSaveAsCsvFile_Click );
			// 
			// sepSaveAsCsvFileShortcut
			// 
			this.sepSaveAsCsvFileShortcut.Name = "sepSaveAsCsvFileShortcut";
			this.sepSaveAsCsvFileShortcut.Size = new System.Drawing.Size( 241, 6 );
			// 
			// itmCopyImageToClipboard
			// 
			this.itmCopyImageToClipboard.Name = "itmCopyImageToClipboard";
			this.itmCopyImageToClipboard.ShortcutKeys = ( ( System.Windows.Forms.Keys ) ( ( System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C ) ) );
			this.itmCopyImageToClipboard.Size = new System.Drawing.Size( 244, 22 );
			this.itmCopyImageToClipboard.Text = "&Copy Image to Clipboard";
			this.itmCopyImageToClipboard.Click += new System.EventHandler( this.itmCopyImageToClipboard_Click );
			// 
			// LineProfileView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size( 484, 412 );
			this.Controls.Add( this.cntMain );
			this.MainMenuStrip = this.mnuMainMenu;
			this.MinimumSize = new System.Drawing.Size( 450, 350 );
			this.Name = "LineProfileView";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Line Profile";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.LineProfileView_FormClosing );
			this.Load += new System.EventHandler( this.LineProfileView_Load );
			this.cntMain.TopToolStripPanel.ResumeLayout( false );
			this.cntMain.TopToolStripPanel.PerformLayout();
			this.cntMain.ResumeLayout( false );
			this.cntMain.PerformLayout();
			this.mnuMainMenu.ResumeLayout( false );
			this.mnuMainMenu.PerformLayout();
			this.tolFile.ResumeLayout( false );
			this.tolFile.PerformLayout();
			this.tolLoiSelection.ResumeLayout( false );
			this.tolLoiSelection.PerformLayout();
			this.tolCursor.ResumeLayout( false );
			this.tolCursor.PerformLayout();
			this.mnuData.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		//				*** Fields ***

		// Nested
		private const String configFileName = "LineProfileViewConfig.xml";

		// Designer
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStripContainer cntMain;
		private System.Windows.Forms.MenuStrip mnuMainMenu;
		private System.Windows.Forms.ToolStripMenuItem itmFile;
		private System.Windows.Forms.ToolStripMenuItem itmExit;
		private System.Windows.Forms.ToolStripSeparator sepPrint;
		private System.Windows.Forms.ToolStripMenuItem itmPageSetup;
		private System.Windows.Forms.ToolStripMenuItem itmPrintPreview;
		private System.Windows.Forms.ToolStripMenuItem itmPrint;
		private System.Windows.Forms.ToolStripMenuItem itmSaveAsImageFile;
		private System.Windows.Forms.ToolStripMenuItem itmSaveAsCsvFile;
		private System.Windows.Forms.ToolStrip tolFile;
		private System.Windows.Forms.ToolStripButton btnSaveAsImgeFile;
		private System.Windows.Forms.ToolStripButton btnSaveAsCsvFile;
		private System.Windows.Forms.ToolStripSeparator tspSaveAsCsvFile;
		private System.Windows.Forms.ToolStripButton btnPageSetup;
		private System.Windows.Forms.ToolStripButton btnPrintPreview;
		private System.Windows.Forms.ToolStripButton btnPrint;
		private System.Windows.Forms.ToolStrip tolLoiSelection;
		private System.Windows.Forms.ToolStripButton btnLoi1;
		private System.Windows.Forms.ToolStripButton btnLoi2;
		private System.Windows.Forms.ToolStripButton btnLoi3;
		private System.Windows.Forms.ToolStripButton btnLoi4;
		private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem itmBackColor;
		private System.Windows.Forms.ToolStripMenuItem itmGraphColor;
		private System.Windows.Forms.ToolStripMenuItem itmGridColor;
		private System.Windows.Forms.ToolStripMenuItem itmTickMarkLabelColor;
		private System.Windows.Forms.ToolStripMenuItem itmAxesLabelColor;
		private System.Windows.Forms.ToolStripMenuItem itmCursorColor;
		private System.Windows.Forms.ToolStripSeparator sepCursorColor;
		private System.Windows.Forms.ToolStripMenuItem itmGraphOpacity;
		private System.Windows.Forms.ToolStrip tolCursor;
		private System.Windows.Forms.ToolStripLabel lblCursor;
		private System.Windows.Forms.ContextMenuStrip mnuData;
		private System.Windows.Forms.ToolStripMenuItem itmSaveAsImageFileShortcut;
		private System.Windows.Forms.ToolStripMenuItem itmSaveAsCsvFileShortcut;
		private System.Windows.Forms.ToolStripSeparator sepSaveAsCsvFileShortcut;
		private System.Windows.Forms.ToolStripMenuItem itmCopyImageToClipboard;
		private System.Windows.Forms.ToolStripSeparator sepSaveAsCsvFile;

		// Component
		private Caldafen.Image.NumericUpDownForToolStrip numCursor;
		private ToolTip tipLineProfileView;

		// Child
		private ToolStripButton[] loiButtons; 

		// Others
		private Double msLockInPeriod; // 已換算

		/// <summary>
		/// One entry per input rectangle, in the same order; each holds (coordinate, intensity)
		/// points sorted by increasing coordinate.
		/// </summary>
		private PointD[][] profiles; // 代表從各 LOI 得到的一連串 intensities。
		/// <summary>
		/// True when the matching profile was sampled per column, false when it was sampled per
		/// row; this picks the axis label and the CSV heading.
		/// </summary>
		private Boolean[] isX; // 代表是否水平。
		/// <summary>
		/// Set only while MoveCursor writes the spinner, so spinner changes made in code do not
		/// trigger a second repaint.
		/// </summary>
		private Boolean onlyViewUpdate;

		private Boolean isCursorChanging; // 使用者是否在更動 cursor 的值中。

		/// <summary>
		/// Null until the form handle is created, after which it always holds either the loaded or
		/// the default settings.
		/// </summary>
		private LineProfileViewConfig config;

		// Event
		private SelectedLoiChangedEventHandler OnSelectedLoiChanged_;

		//		Private Classes
		private abstract class PrivateDefault {
			public const Boolean onlyViewUpdate = false;
			public const Boolean isCursorChanging = false; // 使用者是否在更動 cursor 的值中。

			// ToolStripConfig's

			public static readonly ToolStripConfig mnuMainMenuConfig = new ToolStripConfig( ToolStripDockingPanel.none, new Point( 0, 0 ) );
			/// <summary>
			/// Default positions for the file, LOI selection and cursor strips, all undocked, used
			/// when pairing each strip for ReplaceConfigList.
			/// </summary>
			public static readonly ToolStripConfig tolFileConfig = new ToolStripConfig( ToolStripDockingPanel.none, new Point( 5, 50 ) );
			public static readonly ToolStripConfig tolLoiSelectionConfig = new ToolStripConfig( ToolStripDockingPanel.none, new Point( 150, 50 ) );
			public static readonly ToolStripConfig tolCursorConfig = new ToolStripConfig( ToolStripDockingPanel.none, new Point( 350, 50 ) );
		}

		// Feature
		private abstract class ViewFeature {
			/// <summary>
			/// The cursor spinner shows whole coordinates only, matching the integer pixel
			/// positions in each profile.
			/// </summary>
			public const Int32 decimalPlacesOfCursor = 0;
			public const Int32 incrementOfCursor = 1;
		}
	}
}
