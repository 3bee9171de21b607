/*
 * Keeps a shared TuneMgr resource supplied with GPU clock text read from a shared
 * PerformanceMonitor resource, adding " MHz" unless the reading is "N/A". Two BackgroundWorkers do
 * the reading: bw loops once a second while IsStopBW stays true, and Mobile_update_bw runs a
 * single update whenever the PerfMon_UpdateAll_Value dependency property changes. Load, unload and
 * visibility handlers start or stop the loop together with the main window's CPU readings.
 * m_PerfMon has to be set by Ini_Perf before either worker runs, since both call UpdateAll on it.
 * The control also sizes a grid for the screen's DPI scaling and can trim the process working set.
 */
using GalvoZa.Controls.PerfMon;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using Forms = System.Windows.Forms;

namespace GalvoZa.Controls.PerfMon
{
  public partial class PerformanceMonitorUserControl : UserControl
  {
    #region private variables, proxies

    /// <summary>
    /// Stays null until Ini_Perf finds the "PerformanceMonitorDataSource" application resource.
    /// </summary>
    public PerformanceMonitor m_PerfMon = null;
    /// <summary>
    /// The unit text and the flag below change together, only through ChangeTempUnit.
    /// </summary>
    private string m_sTempUnit = "℃";
    private bool   m_bTempUnitInC = true;


    /// <summary>
    /// Taken from the "TuneMgrDataSource" resource in the constructor, and written from the worker
    /// threads.
    /// </summary>
    private Controls.TuneMgr.TuneMgr tuneMer = null;
    #endregion // private variables, proxies

    /// <summary>
    /// WPF calls OnChanged only when the value actually changes, so setting the same value again
    /// does not trigger an update.
    /// </summary>
    public static DependencyProperty PerfMon_UpdateAll_Property = DependencyProperty.Register("PerfMon_UpdateAll_Value", typeof(bool), typeof(PerformanceMonitorUserControl), new PropertyMetadata(new PropertyChangedCallback(OnChanged)));

    public bool PerfMon_UpdateAll_Value
    {
      get
      {
        return (bool)this.GetValue(PerfMon_UpdateAll_Property);
      }
      set
      {
        this.SetValue(PerfMon_UpdateAll_Property, value);
      }
    }

    /// <summary>
    /// A change that arrives while the one-shot worker is busy is dropped, not queued.
    /// </summary>
    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      PerformanceMonitorUserControl control = d as PerformanceMonitorUserControl;
      if (!control.Mobile_update_bw.IsBusy)
      {
        control.Mobile_update_bw.RunWorkerAsync();
      }
    }

    #region Execute Method Button Event

    public event EventHandler ExecuteMethod;
    protected virtual void OnExecuteMethod()
    {
      // Copying the delegate first means an unsubscribe between the null check and the call cannot
      // leave a null to invoke.
      EventHandler handler = ExecuteMethod;
      if (handler != null)
        handler(this, EventArgs.Empty);
    }

    public void ChildButton_Click(object sender, EventArgs e)
    {
      OnExecuteMethod();
    }
    #endregion
    public PerformanceMonitorUserControl()
    {
      InitializeComponent();

      try
      {
         // A missing resource throws and is only logged, and a resource of another type gives null
         // through "as". In both cases tuneMer stays null.
         tuneMer = Application.Current.FindResource("TuneMgrDataSource") as Controls.TuneMgr.TuneMgr;

      }
      catch(Exception ei)
      {
        Libraries.Helpers.Log(ei.Message);
      }
       bw.WorkerSupportsCancellation = true;
       bw.WorkerReportsProgress      = true;
       bw.DoWork             += new DoWorkEventHandler(bw_DoWork);
       bw.ProgressChanged    += new ProgressChangedEventHandler(bw_ProgressChanged);

       Mobile_update_bw.WorkerSupportsCancellation = true;
       Mobile_update_bw.WorkerReportsProgress = true;
       Mobile_update_bw.DoWork += new DoWorkEventHandler(Mobile_update_bw_DoWork);

    }
    /// <summary>
    /// Relies on the application's main window being this program's MainWindow type.
    /// </summary>
    public void StartCpuValue()
    {
      MainWindow main_mw = Application.Current.MainWindow as MainWindow;
      main_mw.StartCpuValue();
    }

    public void StopCputValue()
    {
      MainWindow main_mw = Application.Current.MainWindow as MainWindow;
      main_mw.StopCpuValue();
    }



    /// <summary>
    /// Runs on a worker thread. For example, GPU_Core "1500" becomes "1500 MHz", while "N/A" is
    /// passed on unchanged. The VRAM text follows the Core test.
    /// </summary>
    private void Mobile_update_bw_DoWork(object sender, DoWorkEventArgs e)
    {
      m_PerfMon.UpdateAll();

      if (m_PerfMon.GPU_Core == "N/A")
      {
        tuneMer.GPU_Core = m_PerfMon.GPU_Core;
        tuneMer.GPU_VRAM = m_PerfMon.GPU_VRAM;
      }
      else
      {
        tuneMer.GPU_Core = m_PerfMon.GPU_Core + " MHz";
        tuneMer.GPU_VRAM = m_PerfMon.GPU_VRAM + " MHz";
      }

    }


    #region background worker
    /// <summary>
    /// Starts true. bw_DoWork reads it through IsStopBW at the top of each pass.
    /// </summary>
    private bool isStopBW = true;
    public BackgroundWorker bw = new BackgroundWorker();
    public BackgroundWorker Mobile_update_bw = new BackgroundWorker();


    public bool IsStopBW
    {
      get
      {
        return isStopBW;
      }
      set
      {
        isStopBW = value;
        // Setting true starts the CPU readings, and the loop when the worker is idle. Setting
        // false always stops them.
        if (value == true)
        {
          StartCpuValue();
          if (bw.IsBusy != true)
          {
            bw.RunWorkerAsync();
          }
        }
        else
        {
          StopCputValue();
          // bw_DoWork never checks CancellationPending. The loop ends because the flag is now
          // false, at most one sleep later.
          bw.CancelAsync();
        }
      }
    }


    /// <summary>
    /// Each pass refreshes every reading, publishes the GPU text, reports progress and waits one
    /// second. A stop request therefore takes effect within about a second.
    /// </summary>
    private void bw_DoWork(object sender, DoWorkEventArgs e)
    {
      while (IsStopBW)
      {
        m_PerfMon.UpdateAll();
        // As in the one-shot update, the "N/A" marker is passed on without the " MHz" suffix.
        bool gpuNA = m_PerfMon.GPU_Core == "N/A";
        tuneMer.GPU_Core = gpuNA ? m_PerfMon.GPU_Core : m_PerfMon.GPU_Core + " MHz";
        tuneMer.GPU_VRAM = gpuNA ? m_PerfMon.GPU_VRAM : m_PerfMon.GPU_VRAM + " MHz";

        // Raises bw_ProgressChanged, whose handler does nothing.
        bw.ReportProgress(0);
        System.Threading.Thread.Sleep(1000);
      }
    }

    private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
    }

    private void btn_switch_Click(object sender, RoutedEventArgs e)
    {
      OnExecuteMethod();
    }

    #endregion background worker


    /// <summary>
    /// Does nothing while the control is hidden, so a load while hidden leaves the loop stopped.
    /// </summary>
    public void UC_PerfMon_Loaded(object sender, RoutedEventArgs e)
    {

      if (this.IsVisible)
      {
        Ini_Perf();
        // This sets the field directly, so the IsStopBW setter does not start the worker a second
        // time. The CPU readings start again even when the loop is still running after a hide.
        isStopBW = true;
        StartCpuValue();
        if (bw.IsBusy != true)
        {
          bw.RunWorkerAsync();
        }
      }
    }


    /// <summary>
    /// Looks up the resource only while m_PerfMon is still null. DoInit is queued with BeginInvoke,
    /// so it runs on the dispatcher after this method returns.
    /// </summary>
    public void Ini_Perf()
    {
      try
      {
        if(m_PerfMon==null)
        {
          m_PerfMon = Application.Current.FindResource("PerformanceMonitorDataSource") as PerformanceMonitor;
          if(m_PerfMon != null)
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
              m_PerfMon.DoInit();
            }));
        }
      }
      catch (Exception e)
      {

        Libraries.Helpers.Log(e.Message);
      }
    }

    /// <summary>
    /// Clears the field directly and swallows any exception. The loop then exits after its current
    /// pass.
    /// </summary>
    public void UC_PerfMon_Unloaded(object sender, RoutedEventArgs e)
    {

      try
      {
        isStopBW = false;
        StopCputValue();
        bw.CancelAsync();
      }
      catch
      {
      }
    }

    #region private functions

    private void ChangeTempUnit()
    {
      if (m_bTempUnitInC)
      {
        m_bTempUnitInC = false;
        m_sTempUnit = "℉";
      }
      else
      {
        m_bTempUnitInC = true;
        m_sTempUnit = "℃";
      }
    }

    /// <summary>
    /// The button shows the unit that is not active. Switching to Fahrenheit shows "/℃".
    /// </summary>
    private void btn_temperatureUnit_Click(object sender, RoutedEventArgs e)
    {
      if (m_PerfMon != null)
      {
        if (m_PerfMon.IsUsingCelsiusDegree)
        {
          m_PerfMon.IsUsingCelsiusDegree = false;
          btn_temperatureUnit.Content = "/℃";
        }
        else
        {
          m_PerfMon.IsUsingCelsiusDegree = true;
          btn_temperatureUnit.Content = "/℉";
        }
      }
    }

    /// <summary>
    /// Passes null sender and args, which neither handler reads.
    /// </summary>
    public void UC_PerfMon_IsVisibleChanged_1()
    {
      if (this.IsVisible)
      {
        UC_PerfMon_Loaded(null, null);
      }
      else
      {
        UC_PerfMon_Unloaded(null, null);
      }

    }
    #endregion private functions

    private void Grid_Loaded(object sender, RoutedEventArgs e)
    {
      Grid rectangle = sender as Grid;

      double windows_system_width;
      double windows_system_height;
      double rationWidth;
      double rationheight;

      System.Drawing.Rectangle r = Forms.Screen.PrimaryScreen.Bounds;

      //显示器大小
      windows_system_width  = r.Width;
      windows_system_height = Forms.Screen.PrimaryScreen.Bounds.Height;

      //系统逻辑绘制区域大小
      double PrimaryScreenWidth = SystemParameters.PrimaryScreenWidth;
      double PrimaryScreenHeight = SystemParameters.PrimaryScreenHeight;

      //计算转换比
      rationWidth  = (double)windows_system_width  / (double)PrimaryScreenWidth;
      rationheight = (double)windows_system_height / (double)PrimaryScreenHeight;

      // This reduces to 190 × logical width / 1920. For example, 2560 pixels at 125% scaling gives
      // a logical width of 2048 and a ratio of 1.25, so 190 × (2560/1920) / 1.25 ≈ 202.7.
      rectangle.Width = (double)190 * (windows_system_width / 1920) / rationWidth;

      rectangle.Height = (double)25 * (windows_system_height / 1080) / rationheight;

    }


    /// <summary>
    /// Forces a garbage collection, then asks Windows to remove pages from the process's working
    /// set. Pages come back as they are touched again. The result of EmptyWorkingSet is ignored.
    /// </summary>
    public void ReleaseDragonCenterMemory()
    {
      System.GC.Collect();
      System.GC.WaitForFullGCComplete();
      EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);
    }
    public void ReleaseMemory()
    {
       System.GC.Collect();
      System.GC.WaitForFullGCComplete();
      EmptyWorkingSet(System.Diagnostics.Process.GetCurrentProcess().Handle);
    }

    /// <summary>
    /// Returns nonzero on success.
    /// </summary>
    [DllImport("psapi", EntryPoint = "EmptyWorkingSet")]
    public static extern int EmptyWorkingSet(IntPtr handle);
  }
}
