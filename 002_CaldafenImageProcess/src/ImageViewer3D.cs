/*
 * A form shows one source of image data in a 3D display control, with a viewport control in a
 * fixed panel above it. Each constructor stores one kind of source and leaves the other three
 * source fields null. The Load handler passes the first non-null source to the display control and
 * then draws it using the viewport's environment map. When the handle is created, the window state
 * and size are read from an XML config file, and they are written back when the form closes. Each
 * later viewport change rescales the threshold plane position and redraws the view.
 */
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Caldafen.Common;
using Caldafen.Image;

namespace Caldafen.ImageProcess
{
  public class ImageViewer3D : HelpfulForm
  {
    /// <summary>
    /// Keeps a color bitmap together with a separate z image. Because image_, bmp_ and colorImage_
    /// stay null, Load reaches the colorBmp_ branch. colorThresholds_ receives the display's
    /// default range.
    /// </summary>
    public  ImageViewer3D (
      [In] Bitmap colorBmp, 
      [In] SimpleImage zImage, 
      [In] RangeD zThresholds)
    {
      // Set only after every step has succeeded. If any step throws, the finally block disposes
      // the half-built form, and the exception still reaches the caller.
      bool success = false;
      try
      {
        isInitialized = false;
        image_            = null;
        zThresholds_      = zThresholds;
        colorMap_         = Default.colorMap;
        bmp_              = null;
        colorImage_       = null;
        zImage_           = zImage;
        colorThresholds_  = Default.colorThresholds;
        colorTable_       = null;
        colorBmp_         = colorBmp;
        // Must run before the two lines below, because it creates i3dImage and mnuImageData.
        InitializeComponent();
        i3dImage.AllowDrop = true;
        i3dImage.ContextMenuStrip = mnuImageData;
        HandleCreated += 
          new System.EventHandler (this.HandleCreatedHandler);
        HandleDestroyed += 
          new System.EventHandler (this.HandleDestroyedHandler);
        // Print and preview requests get their page image from PrintBitmapHandler, which renders
        // the current view.
        OnPrintBitmap += 
          new PrintBitmapEventHandler (PrintBitmapHandler);
        success = true;
      }
      finally
      {
        if (!success)
        { base.Dispose (true); }
      }
      return;
    }
    /// <summary>
    /// Keeps a color image with its own thresholds and color table, plus a z image. Load sends all
    /// five values to the display in a single SetImage call.
    /// </summary>
    public  ImageViewer3D (
      [In] SimpleImage colorImage, 
      [In] RangeD colorThresholds, 
      [In] Color[] colorTable, 
      [In] SimpleImage zImage, 
      [In] RangeD zThresholds)
    {
      bool success = false;
      try
      {
        isInitialized = false;
        image_            = null;
        zThresholds_      = zThresholds;
        colorMap_         = Default.colorMap;
        bmp_              = null;
        colorImage_       = colorImage;
        zImage_           = zImage;
        colorThresholds_  = colorThresholds;
        colorTable_       = colorTable;
        colorBmp_         = null;
        InitializeComponent();
        i3dImage.AllowDrop = true;
        i3dImage.ContextMenuStrip = mnuImageData;
        HandleCreated += 
          new System.EventHandler (this.HandleCreatedHandler);
        HandleDestroyed += 
          new System.EventHandler (this.HandleDestroyedHandler);
        OnPrintBitmap += 
          new PrintBitmapEventHandler (PrintBitmapHandler);
        success = true;
      }
      finally
      {
        if (!success)
        { base.Dispose (true); }
      }
      return;
    }
    /// <summary>
    /// The integer range is widened to RangeD so that every constructor stores the same type. Load
    /// narrows it again with truncating casts: for example, (10, 200) becomes (10.0, 200.0) and
    /// then (10, 200) again.
    /// </summary>
    public  ImageViewer3D (
      [In] Bitmap bmp, 
      [In] Range zThresholds)
    {
      bool success = false;
      try
      {
        isInitialized = false;
        image_            = null;
        zThresholds_      = new RangeD (zThresholds);
        colorMap_         = Default.colorMap;
        bmp_              = bmp;
        colorImage_       = null;
        zImage_           = null;
        colorThresholds_  = Default.colorThresholds;
        colorTable_       = null;
        colorBmp_         = null;
        InitializeComponent();
        i3dImage.AllowDrop = true;
        i3dImage.ContextMenuStrip = mnuImageData;
        HandleCreated += 
          new System.EventHandler (this.HandleCreatedHandler);
        HandleDestroyed += 
          new System.EventHandler (this.HandleDestroyedHandler);
        OnPrintBitmap += 
          new PrintBitmapEventHandler (PrintBitmapHandler);
        success = true;
      }
      finally
      {
        if (!success)
        { base.Dispose (true); }
      }
      return;
    }
    /// <summary>
    /// Keeps a single image that is colored through colorMap. Load tries this source first.
    /// </summary>
    public  ImageViewer3D (
      [In] SimpleImage image, 
      [In] RangeD zThresholds, 
      [In] ColorMapType colorMap)
    {
      bool success = false;
      try
      {
        isInitialized = false;
        config = null;
        image_            = image;
        zThresholds_      = zThresholds;
        colorMap_         = colorMap;
        bmp_              = null;
        colorImage_       = null;
        zImage_           = null;
        colorThresholds_  = Default.colorThresholds;
        colorTable_       = null;
        colorBmp_         = null;
        InitializeComponent();
        i3dImage.AllowDrop = true;
        i3dImage.ContextMenuStrip = mnuImageData;
        HandleCreated += 
          new System.EventHandler (this.HandleCreatedHandler);
        HandleDestroyed += 
          new System.EventHandler (this.HandleDestroyedHandler);
        OnPrintBitmap += 
          new PrintBitmapEventHandler (PrintBitmapHandler);
        success = true;
      }
      finally
      {
        if (!success)
        { base.Dispose (true); }
      }
      return;
    }
    /// <summary>
    /// These read-only properties return the values captured by the constructor, including the null
    /// ones for unused sources.
    /// </summary>
    public  SimpleImage  Image
    { get{ return image_; } }
    public  RangeD  ZThresholds
    { get{ return zThresholds_; } }
    public  ColorMapType  ColorMap
    { get{ return colorMap_; } }
    public  Bitmap  Bmp
    { get{ return bmp_; } }
    public  SimpleImage  ColorImage
    { get{ return colorImage_; } }
    public  SimpleImage  ZImage
    { get{ return zImage_; } }
    public  RangeD  ColorThresholds
    { get{ return colorThresholds_; } }
    public  Color[]  ColorTable
    { get{ return colorTable_; } }
    public  Bitmap  ColorBmp
    { get{ return colorBmp_; } }
    private  System.Windows.Forms.ToolStripContainer  tolMain;
    private  System.Windows.Forms.SplitContainer  splMain;
    private  Caldafen.Image.ViewPort  vwpViewPort;
    private  Caldafen.Image.ImageDisplay3D  i3dImage;
    private  System.Windows.Forms.ContextMenuStrip  mnuImageData;
    private  System.Windows.Forms.MenuStrip  mnuMainMenu;
    private  System.Windows.Forms.ToolStripMenuItem  itmFile;
    private  System.Windows.Forms.ToolStripMenuItem  itmSaveAsImageFile;
    private  System.Windows.Forms.ToolStripSeparator  sepSaveAsImageFile;
    private  System.Windows.Forms.ToolStripMenuItem  itmPageSetup;
    private  System.Windows.Forms.ToolStripMenuItem  itmPrintPreview;
    private  System.Windows.Forms.ToolStripMenuItem  itmPrint;
    private  System.Windows.Forms.ToolStripSeparator  sepPrint;
    private  System.Windows.Forms.ToolStripMenuItem  itmExit;
    private  System.Windows.Forms.StatusStrip  stsStatusBar;
    private  System.Windows.Forms.ToolStripMenuItem  itmSaveAsImageFileShortcut;
    private  System.Windows.Forms.ToolStripMenuItem  itmCopyImageToClipboard;
    /// <summary>
    /// Resolved against the executing path, so the config sits beside the program rather than in
    /// the working directory.
    /// </summary>
    private const  string configFileName = 
      @"ImageViewer3DConfig.xml";
    /// <summary>
    /// Copied from i3dImage in Load. Viewport changes are ignored until it becomes true.
    /// </summary>
    private  bool  isInitialized;
    private  ImageViewer3DConfig  config;
    private  SimpleImage  image_;
    private  RangeD  zThresholds_;
    private  ColorMapType  colorMap_;
    private  Bitmap  bmp_;
    private  SimpleImage  colorImage_;
    private  SimpleImage  zImage_;
    private  RangeD  colorThresholds_;
    private  Color[]  colorTable_;
    private  Bitmap  colorBmp_;
    private  System.ComponentModel.IContainer  components;
    private void HandleCreatedHandler ([In] object sender, [In] System.EventArgs e)
    {
      // Starts from default values, so a missing or unreadable file (AoException) still leaves a
      // usable config. A loaded config replaces it and then has invalid values reset by Fix.
      config = new ImageViewer3DConfig();
      try
      {
        ImageViewer3DConfig _config = 
          (ImageViewer3DConfig) General.LoadConfig 
          (General.CombineExecutingPathAndFileName (
            configFileName), typeof (ImageViewer3DConfig));
        config = _config;
        _config.Fix();
      }
      catch (AoException)
      { }
      WindowState = config.WindowState;
      Size size = config.WindowSize;
      Size = size;
      return;
    }
    private void HandleDestroyedHandler ([In] object sender, [In] System.EventArgs e)
    {
      return;
    }
    private void PrintBitmapHandler ([In] [Out] PrintBitmapEventArgs e)
    {
      // Renders the current 3D view into a new bitmap that becomes the printed image.
      Bitmap bmp = i3dImage.Draw2Bitmap();
      e.PrintImage = bmp;
      return;
    }
    private void ImageViewer3D_Load ([In] object sender, [In] System.EventArgs e)
    {
      isInitialized = i3dImage.IsInitialized;
      // The display failed to set up DirectX. The error code is shown in hex, and the form closes
      // with Cancel before any image is set.
      if (!isInitialized)
      {
        MessageBox.Show (
          string.Format (
            "6000:Failed to initialize DirectX[{0:x}]", 
            i3dImage.GetInitializationError()), 
          Text, 
          MessageBoxButtons.OK, 
          MessageBoxIcon.Error, 
          MessageBoxDefaultButton.Button1, 
          MessageBoxOptions.DefaultDesktopOnly);
        DialogResult = DialogResult.Cancel;
        Close();
        return;
      }
      try
      {
        // The sources are tried in a fixed order: image_, bmp_, colorImage_, colorBmp_. If every
        // source is null, no SetImage call happens and DrawImage still runs.
        if (image_ != null)
        { i3dImage.SetImage (image_, zThresholds_, colorMap_); }
        else if (bmp_ != null)
        {
          // The casts truncate toward zero, so a range of (12.7, -3.9) becomes (12, -3).
          Range  intZThresholds = new Range ((int) zThresholds_.Lower, 
                                             (int) zThresholds_.Upper);
          i3dImage.SetImage (bmp_, intZThresholds);
        }
        else if (colorImage_ != null)
        {
          i3dImage.SetImage (colorImage_, colorThresholds_, 
                             colorTable_, zImage_, zThresholds_);
        }
        else if (colorBmp_ != null)
        { i3dImage.SetImage (colorBmp_, zImage_, zThresholds_); }
        // The first draw uses the viewport's current environment map. Later draws are triggered by
        // vwpViewPort_OnViewPortChanged.
        i3dImage.DrawImage (vwpViewPort.EnvironmentMap);
      }
      catch (AoException exc)
      {
        // An AoException from SetImage or DrawImage is shown to the user, and the form closes with
        // Cancel.
        MessageBox.Show (exc.Message, Text, 
          MessageBoxButtons.OK, MessageBoxIcon.Error, 
          MessageBoxDefaultButton.Button1, 
          MessageBoxOptions.DefaultDesktopOnly);
        DialogResult = DialogResult.Cancel;
        Close();
      }
    }
    private void ImageViewer3D_FormClosing ([In] object sender, [In] FormClosingEventArgs e)
    {
      // The current location, state and size are written into config. A save failure is swallowed
      // so that it never blocks closing. A Minimized state is stored as it is, and Fix turns it
      // into Normal on the next load.
      Point  _windowLocation = Location;
      config.WindowLocation  = _windowLocation;
      config.WindowState     = WindowState;
      Size _windowSize = Size;
      config.WindowSize      = _windowSize;
      try
      {
        General.SaveConfig (General.CombineExecutingPathAndFileName (
          configFileName), config);
      }
      catch (AoException)
      { }
    }
    /// <summary>
    /// Also handles the context menu's duplicate Save item. Each click renders a fresh bitmap of
    /// the current view.
    /// </summary>
    private void itmSaveAsImageFile_Click ([In] object sender, [In] System.EventArgs e)
    { Variety.SaveAsImageFile (i3dImage.Draw2Bitmap()); }
    private void itmPageSetup_Click ([In] object sender, [In] System.EventArgs e)
    { PageSetup(); }
    private void itmPrintPreview_Click ([In] object sender, [In] System.EventArgs e)
    { PrintPreview(); }
    private void itmPrint_Click ([In] object sender, [In] System.EventArgs e)
    { Print(); }
    private void itmExit_Click ([In] object sender, [In] System.EventArgs e)
    {
      DialogResult = DialogResult.OK;
      Close();
      return;
    }
    private void itmCopyImageToClipboard_Click ([In] object sender, [In] System.EventArgs e)
    {
      // Copies a freshly rendered bitmap of the current view, not the source data.
      Clipboard.SetImage (i3dImage.Draw2Bitmap());
      return;
    }
    private void vwpViewPort_OnViewPortChanged ([In] Environment3DMap environmentMap)
    {
      AoException exc = null;
      DblToDblMap  zMap = null;
      // Does nothing until Load has confirmed that the display initialized.
      if (isInitialized)
      {
        try
        {
          // Builds a map from the display's fixed zRange onto the data's zThresholds_. The
          // viewport's threshold plane position is converted through this map before the redraw.
          zMap = new DblToDblMap (ImageDisplay3D.zRange, zThresholds_);
          environmentMap.ThresholdPlanePos = 
            zMap.XToF (environmentMap.ThresholdPlanePos);
          i3dImage.DrawImage (environmentMap);
        }
        catch (AoException _exc)
        {
          exc = _exc;
          MessageBox.Show (exc.Message, Text, 
            MessageBoxButtons.OK, MessageBoxIcon.Error, 
            MessageBoxDefaultButton.Button1, 
            MessageBoxOptions.DefaultDesktopOnly);
          DialogResult = DialogResult.Cancel;
          Close();
        }
      }
      return;
    }
    /// <summary>
    /// By default colorThresholds equals the display's own z range, so constructors without a color
    /// image still hold a valid range.
    /// </summary>
    abstract class Default
    {
      public static readonly RangeD  colorThresholds = 
        ImageDisplay3D.zRange;
      public const   ColorMapType  colorMap  = ColorMapType.BA;
    }
    abstract class PrivateDefault
    {
      public const   bool  isInitialized = false;
    }
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose ([MarshalAs (UnmanagedType.U1)] bool disposing)
    {
      if (disposing)
      {
        try
        {
          DisposeComponents();
        }
        finally
        { base.Dispose(true); }
      }
      else
      {
        base.Dispose (false);
      }
      return;
    }
    private void DisposeComponents()
    {
      if (components != null)
      { components.Dispose(); }
      return;
    }
    /// <summary>
    /// Builds the layout. A tool strip container holds the menu at the top and the status bar at
    /// the bottom. A horizontal split puts the viewport in a 140-pixel top panel that stays fixed
    /// on resize, and the 3D display fills the rest. The File menu and the context menu both bind
    /// Ctrl+S to Save.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.tolMain = new System.Windows.Forms.ToolStripContainer();
      this.stsStatusBar = new System.Windows.Forms.StatusStrip();
      this.splMain = new System.Windows.Forms.SplitContainer();
      this.vwpViewPort = new Caldafen.Image.ViewPort();
      this.i3dImage = new Caldafen.Image.ImageDisplay3D();
      this.mnuMainMenu = new System.Windows.Forms.MenuStrip();
      this.itmFile = new System.Windows.Forms.ToolStripMenuItem();
      this.itmSaveAsImageFile = new System.Windows.Forms.ToolStripMenuItem();
      this.sepSaveAsImageFile = new System.Windows.Forms.ToolStripSeparator();
      this.itmPageSetup = new System.Windows.Forms.ToolStripMenuItem();
      this.itmPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
      this.itmPrint = new System.Windows.Forms.ToolStripMenuItem();
      this.sepPrint = new System.Windows.Forms.ToolStripSeparator();
      this.itmExit = new System.Windows.Forms.ToolStripMenuItem();
      this.mnuImageData = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.itmCopyImageToClipboard = new System.Windows.Forms.ToolStripMenuItem();
      this.itmSaveAsImageFileShortcut = new System.Windows.Forms.ToolStripMenuItem();

      this.tolMain.BottomToolStripPanel.SuspendLayout();
      this.tolMain.ContentPanel.SuspendLayout();
      this.tolMain.TopToolStripPanel.SuspendLayout();
      this.tolMain.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.splMain)).BeginInit();
      this.splMain.Panel1.SuspendLayout();
      this.splMain.Panel2.SuspendLayout();
      this.splMain.SuspendLayout();
      this.mnuMainMenu.SuspendLayout();
      this.mnuImageData.SuspendLayout();

      this.SuspendLayout();
      this.tolMain.BottomToolStripPanel.Controls.Add(
        this.stsStatusBar);
      this.tolMain.ContentPanel.Controls.Add(this.splMain);
      this.tolMain.ContentPanel.Size = new System.Drawing.Size(684, 655);
      this.tolMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tolMain.Location = new System.Drawing.Point(0, 0);
      this.tolMain.Name = "tolMain";
      this.tolMain.Size = new System.Drawing.Size(684, 701);
      this.tolMain.TabIndex = 2;
      this.tolMain.Text = "toolStripContainer1";
      this.tolMain.TopToolStripPanel.Controls.Add(
        this.mnuMainMenu);
      //
      // stsStatusBar
      //
      this.stsStatusBar.Dock = System.Windows.Forms.DockStyle.None;
      this.stsStatusBar.Location = new System.Drawing.Point(0, 0);
      this.stsStatusBar.Name = "stsStatusBar";
      this.stsStatusBar.Size = new System.Drawing.Size(684, 22);
      this.stsStatusBar.TabIndex = 4;
      this.stsStatusBar.Text = "statusStrip1";
      //
      // splMain
      //
      this.splMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.splMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.splMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.splMain.Location = new System.Drawing.Point(0, 0);
      this.splMain.Name = "splMain";
      this.splMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
      this.splMain.Panel1.Controls.Add(this.vwpViewPort);
      this.splMain.Panel2.Controls.Add(this.i3dImage);
      this.splMain.Size = new System.Drawing.Size(684, 655);
      this.splMain.SplitterDistance = 140;
      this.splMain.TabIndex = 0;

      this.vwpViewPort.Dock = System.Windows.Forms.DockStyle.Fill;
      this.vwpViewPort.Location = new System.Drawing.Point(0, 0);
      this.vwpViewPort.Name = "vwpViewPort";
      this.vwpViewPort.Size = new System.Drawing.Size(680, 136);
      this.vwpViewPort.TabIndex = 0;
      this.vwpViewPort.OnViewPortChanged += 
        new Caldafen.Image.ViewPortChangedEventHandler (
        this.vwpViewPort_OnViewPortChanged);
      //
      // i3dImage
      //
      this.i3dImage.Dock = System.Windows.Forms.DockStyle.Fill;
      this.i3dImage.Location = new System.Drawing.Point(0, 0);
      this.i3dImage.Name = "i3dImage";
      this.i3dImage.Size = new System.Drawing.Size(680, 507);
      this.i3dImage.TabIndex = 0;
      //
      // mnuMainMenu
      //
      this.mnuMainMenu.Dock = System.Windows.Forms.DockStyle.None;
      this.mnuMainMenu.Items.AddRange(
        new System.Windows.Forms.ToolStripItem[] {
        this.itmFile});
      this.mnuMainMenu.Location = new System.Drawing.Point(0, 0);
      this.mnuMainMenu.Name = "mnuMainMenu";
      this.mnuMainMenu.Size = new System.Drawing.Size(684, 24);
      this.mnuMainMenu.TabIndex = 5;
      this.mnuMainMenu.Text = "menuStrip1";
      //
      // itmFile
      //
      this.itmFile.DropDownItems.AddRange(
        new System.Windows.Forms.ToolStripItem[] {
        this.itmSaveAsImageFile,
        this.sepSaveAsImageFile,
        this.itmPageSetup,
        this.itmPrintPreview,
        this.itmPrint,
        this.sepPrint,
        this.itmExit});
      this.itmFile.Name = "itmFile";
      this.itmFile.Size = new System.Drawing.Size(37, 20);
      this.itmFile.Text = "&File";
      //
      // itmSaveAsImageFile
      //
      this.itmSaveAsImageFile.Name = "itmSaveAsImageFile";
      this.itmSaveAsImageFile.ShortcutKeys = (
        (System.Windows.Forms.Keys)(
        System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S));
      this.itmSaveAsImageFile.Size = new System.Drawing.Size(216, 22);
      this.itmSaveAsImageFile.Text = "&Save as Image File...";
      this.itmSaveAsImageFile.Click += 
        new System.EventHandler (this.itmSaveAsImageFile_Click);
      //
      // sepSaveAsImageFile
      //
      this.sepSaveAsImageFile.Name = "sepSaveAsImageFile";
      this.sepSaveAsImageFile.Size = new System.Drawing.Size(213, 6);
      //
      // itmPageSetup
      //
      this.itmPageSetup.Name = "itmPageSetup";
      this.itmPageSetup.Size = new System.Drawing.Size(216, 22);
      this.itmPageSetup.Text = "Page Set&up...";
      this.itmPageSetup.Click += 
        new System.EventHandler (this.itmPageSetup_Click);
      //
      // itmPrintPreview
      //
      this.itmPrintPreview.Name = "itmPrintPreview";
      this.itmPrintPreview.Size = new System.Drawing.Size(216, 22);
      this.itmPrintPreview.Text = "Print Pre&view...";
      this.itmPrintPreview.Click += 
        new System.EventHandler (this.itmPrintPreview_Click);
      //
      // itmPrint
      //
      this.itmPrint.Name = "itmPrint";
      this.itmPrint.ShortcutKeys = (
        (System.Windows.Forms.Keys)(
        System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P));
      this.itmPrint.Size = new System.Drawing.Size(216, 22);
      this.itmPrint.Text = "&Print...";
      this.itmPrint.Click += 
        new System.EventHandler (this.itmPrint_Click);
      //
      // sepPrint
      //
      this.sepPrint.Name = "sepPrint";
      this.sepPrint.Size = new System.Drawing.Size(213, 6);
      //
      // itmExit
      //
      this.itmExit.Name = "itmExit";
      this.itmExit.ShortcutKeys = (
        (System.Windows.Forms.Keys)(
        System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4));
      this.itmExit.Size = new System.Drawing.Size(216, 22);
      this.itmExit.Text = "E&xit";
      this.itmExit.Click += 
        new System.EventHandler (this.itmExit_Click);
      //
      // mnuImageData
      //
      this.mnuImageData.Items.AddRange(
        new System.Windows.Forms.ToolStripItem[] {
        this.itmSaveAsImageFileShortcut,
        itmCopyImageToClipboard});
      this.mnuImageData.Name = "mnuWaveData";
      this.mnuImageData.Size = new System.Drawing.Size(245, 70);
      //
      // itmCopyImageToClipboard
      //
      this.itmCopyImageToClipboard.Name = "itmCopyImageToClipboard";
      this.itmCopyImageToClipboard.ShortcutKeys = (
        (System.Windows.Forms.Keys)(
        Keys.Control | Keys.C));
      this.itmCopyImageToClipboard.Size = new System.Drawing.Size(244, 22);
      this.itmCopyImageToClipboard.Text = "&Copy Image to Clipboard";
      this.itmCopyImageToClipboard.Click += new System.EventHandler 
        (this.itmCopyImageToClipboard_Click);
      //
      // itmSaveAsImageFileShortcut
      //
      this.itmSaveAsImageFileShortcut.Name = "itmSaveAsImageFileShortcut";
      this.itmSaveAsImageFileShortcut.ShortcutKeys = (
        (System.Windows.Forms.Keys)(
        (System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
      this.itmSaveAsImageFileShortcut.Size = new System.Drawing.Size(244, 22);
      this.itmSaveAsImageFileShortcut.Text = "&Save as Image File...";
      this.itmSaveAsImageFileShortcut.Click += 
        new System.EventHandler (this.itmSaveAsImageFile_Click);
      //
      // ImageViewer3D
      //
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.ClientSize = new System.Drawing.Size(684, 701);
      this.Controls.Add(this.tolMain);
      this.MinimumSize = new System.Drawing.Size(600, 600);
      this.Name = "ImageViewer3D";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "3D Image Viewer";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(
        this.ImageViewer3D_FormClosing);
      this.Load += new System.EventHandler(this.ImageViewer3D_Load);

      this.tolMain.BottomToolStripPanel.ResumeLayout(false);
      this.tolMain.BottomToolStripPanel.PerformLayout();
      this.tolMain.ContentPanel.ResumeLayout(false);
      this.tolMain.TopToolStripPanel.ResumeLayout(false);
      this.tolMain.TopToolStripPanel.PerformLayout();
      this.tolMain.ResumeLayout(false);
      this.tolMain.PerformLayout();
      this.splMain.Panel1.ResumeLayout(false);
      this.splMain.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.splMain)).EndInit();
      this.splMain.ResumeLayout(false);
      this.mnuMainMenu.ResumeLayout(false);
      this.mnuMainMenu.PerformLayout();
      this.mnuImageData.ResumeLayout(false);

      this.ResumeLayout(false);
    }
  }
}
