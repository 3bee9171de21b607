using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using GalvoZa.Libraries;

namespace GalvoZa.Controls.PerfMon
{
    /// <summary>
    /// The monitor's readings (resource PerformanceMonitorDataSource): CPU use from MainWindow's
    /// sampler, CPU temperature and GPU clocks from the local hardware service.
    /// </summary>
    public class PerformanceMonitor : INotifyPropertyChanged
    {
        public const string NotAvailable = "N/A";

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private double? cpuTemperatureCelsius;

        private string cpu_Usage = "0";
        /// <summary>
        /// Total CPU use in percent, set once a second by MainWindow while the monitor is shown.
        /// </summary>
        public string CPU_Usage
        {
            get { return cpu_Usage; }
            set { cpu_Usage = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The CPU temperature with the chosen unit (℃ or ℉), N/A when the service reports none.
        /// </summary>
        public string CPU_Temperature
        {
            get
            {
                if (cpuTemperatureCelsius == null)
                    return NotAvailable;
                double value = IsUsingCelsiusDegree ? cpuTemperatureCelsius.Value : cpuTemperatureCelsius.Value * 9 / 5 + 32;
                return value.ToString("0", CultureInfo.InvariantCulture) + (IsUsingCelsiusDegree ? "℃" : "℉");
            }
        }

        private bool isUsingCelsiusDegree = true;
        public bool IsUsingCelsiusDegree
        {
            get { return isUsingCelsiusDegree; }
            set
            {
                isUsingCelsiusDegree = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CPU_Temperature));
            }
        }

        private string gpu_Core = NotAvailable;
        public string GPU_Core
        {
            get { return gpu_Core; }
            private set { gpu_Core = value; OnPropertyChanged(); }
        }

        private string gpu_VRAM = NotAvailable;
        public string GPU_VRAM
        {
            get { return gpu_VRAM; }
            private set { gpu_VRAM = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts from no readings in Celsius and takes a first set.
        /// </summary>
        public void DoInit()
        {
            CPU_Usage = "0";
            IsUsingCelsiusDegree = true;
            UpdateAll();
        }

        /// <summary>
        /// Reads the temperature and the GPU clocks again; GPU_Core and GPU_VRAM are N/A when the
        /// GPU reports none.
        /// </summary>
        public void UpdateAll()
        {
            double celsius;
            cpuTemperatureCelsius = double.TryParse(Helpers.LocalService("perfmon/cpu?get temperature"), NumberStyles.Number, CultureInfo.InvariantCulture, out celsius)
                ? celsius : (double?)null;
            OnPropertyChanged(nameof(CPU_Temperature));
            string core = Helpers.LocalService("perfmon/gpu?get core");
            string vram = Helpers.LocalService("perfmon/gpu?get vram");
            GPU_Core = core == "" ? NotAvailable : core;
            GPU_VRAM = vram == "" ? NotAvailable : vram;
        }
    }
}
