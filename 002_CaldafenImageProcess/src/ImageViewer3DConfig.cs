/*
 * Holds the viewer form's window location, size and state, which are saved as XML and read back.
 * The parameterless constructor starts from defaults, so a config built without a file is still
 * usable. After loading, Fix replaces values that would place, size or show the window badly.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using Caldafen.Common;

namespace Caldafen.ImageProcess
{
  public class ImageViewer3DConfig
  {
    public  ImageViewer3DConfig ()
    {
      windowLocation_ = Default.windowLocation;
      windowSize_     = Default.windowSize;
      windowState_    = FormWindowState.Normal;
      return;
    }
    public  Point  WindowLocation
    {
      get
      { return windowLocation_; }

      [param: In]
      set
      { windowLocation_ = value; }
    }
    public  Size  WindowSize
    {
      get
      { return windowSize_; }

      [param: In]
      set
      { windowSize_ = value; }
    }
    public  FormWindowState  WindowState
    {
      get
      { return windowState_; }

      [param: In]
      set
      { windowState_ = value; }
    }
    /// <summary>
    /// A negative X or Y resets the location to (300, 300). A zero or negative dimension resets the
    /// size to 800×600, so Size(0, 450) becomes 800×600. A state that is not a FormWindowState
    /// member, or is Minimized, becomes Normal.
    /// </summary>
    public void Fix()
    {
      if (windowLocation_.X < 0 || 
          windowLocation_.Y < 0)
      { windowLocation_ = Default.windowLocation; }
      if (windowSize_.Width  <= 0 || 
          windowSize_.Height <= 0)
      { windowSize_ = Default.windowSize; }
      if (!General.IsEnumMember (typeof (FormWindowState), 
                                (int) windowState_) || 
          windowState_ == FormWindowState.Minimized)
      { windowState_ = FormWindowState.Normal; }
      return;
    }
    private Point windowLocation_;
    private Size windowSize_;
    private FormWindowState windowState_;
    abstract class Default
    {
      public static readonly Point  windowLocation = 
        new  Point (300, 300);
      public static readonly Size  windowSize      = 
        new  Size (800, 600);
      public const   FormWindowState  windowState  = 
        FormWindowState.Normal;
    }
  }
}
