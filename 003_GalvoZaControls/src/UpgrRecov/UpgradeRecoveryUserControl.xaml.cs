/*
 * Lets the user launch up to four locally installed helper programs, open a user manual and reach
 * registration or support pages. Each launch handler follows one pattern: it builds a Program
 * Files path that depends on whether the OS is 64-bit, hides that program's grid if the executable
 * is missing, and otherwise starts it. The constructor runs every launch handler once while
 * firstLoad is true, so they only probe and hide grids. The system info kept from the Loaded event
 * is used only to pick a web page when no local manual folder exists.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.IO;

namespace GalvoZa.Controls.UpgrRecov
{
    /// <summary>
    /// Interaction logic for UpgradeRecoveryUserControl.xaml
    /// </summary>
    public partial class UpgradeRecoveryUserControl : UserControl
    {
        /// <summary>
        /// Set in the Loaded handler from the DataContext. It stays null until Loaded runs, or if
        /// the DataContext is not a SysInfo, and only the manual handler reads it.
        /// </summary>
        private GalvoZa.Libraries.SysInfo m_SysInfo;

        /// <summary>
        /// True only while the constructor probes for the helper programs, so the launch handlers
        /// skip starting anything. Set to false once the probes finish.
        /// </summary>
        private bool firstLoad = true;

        public UpgradeRecoveryUserControl()
        {
            // Must run before the probes below, because they set the Visibility of grids that
            // InitializeComponent creates.
            InitializeComponent();

            // Null sender and args are harmless since no handler reads them. Each call hides its
            // grid when the executable is missing, or returns early because firstLoad is still
            // true.
            HelpDesk_Btn_Click(null, null);
            btn_launch_burnRecov_Click(null, null);
            Battery_Btn_Click(null, null);
            Feature_Btn_Click(null, null);

            // Without this reset every later click would return at the firstLoad check and no
            // program would ever start.
            firstLoad = false;
        }

        private void UC_UpgrRecov_Loaded(object sender, RoutedEventArgs e)
        {

            // The as cast yields null instead of throwing when the DataContext is another type,
            // and the manual handler then falls back to the generic support page.
            m_SysInfo = this.DataContext as GalvoZa.Libraries.SysInfo;
        }

        private void btn_launch_burnRecov_Click(object sender, RoutedEventArgs e)
        {
            // On 64-bit Windows the tool is looked up under ProgramFilesX86, and on 32-bit Windows
            // under ProgramFiles. The two branches differ only in that base folder.
            if (Environment.Is64BitOperatingSystem)
            {
                // For example, the base folder plus "BurnRecovery" and "BurnRecovery.exe" gives a
                // path ending in BurnRecovery\BurnRecovery.exe.
                string burnRecov = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "BurnRecovery", "BurnRecovery.exe");

                if (System.IO.File.Exists(burnRecov))
                {
                    // The file exists but the constructor is still probing, so the grid stays
                    // visible and nothing is launched.
                    if (firstLoad)
                        return;

                    // Only reached on a real click after construction. The path is handed to
                    // FileProcess.StartExecutionThread to start the program.
                    GalvoZa.Libraries.FileProcess.StartExecutionThread(burnRecov);
                }
                else
                {
                    // A missing executable collapses the grid so it no longer takes layout space.
                    // If the file is deleted after construction, a later click collapses it at
                    // that point.
                    BurnGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            else
            {
                string burnRecov = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "BurnRecovery", "BurnRecovery.exe");

                if (System.IO.File.Exists(burnRecov))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(burnRecov);
                }
                else
                {
                    BurnGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }

        }


        /// <summary>
        /// Searches in a fixed order and stops at the first folder found: Desktop\User Manual, then
        /// C:\User Manual, then the Personal folder's User Manual, and finally a web page.
        /// </summary>
        private void btn_open_userManual_Click(object sender, RoutedEventArgs e)
        {
            string strSysFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            string strBIOSFolder = Libraries.FileProcess.CombinePath(strSysFolder, "User Manual");

            if (System.IO.Directory.Exists(strBIOSFolder))
            {
                System.Diagnostics.Process.Start(strBIOSFolder);
                return;
            }

            if (System.IO.Directory.Exists(@"C:\User Manual"))
            {
                System.Diagnostics.Process.Start(@"C:\User Manual");
                return;
            }

            string strUserManual = Libraries.FileProcess.CombinePath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "User Manual");

            if (System.IO.Directory.Exists(strUserManual))
            {
                System.Diagnostics.Process.Start(strUserManual);
                return;
            }

            // m_SysInfo is null before Loaded or when the DataContext is not a SysInfo. In that
            // case the generic support page opens instead of a product page built from
            // MarketingName.
            if (m_SysInfo != null)
                System.Diagnostics.Process.Start(@"http://www.vendor.example/search/" + m_SysInfo.MarketingName + "/product");
            else
                System.Diagnostics.Process.Start("http://www.vendor.example/support");
        }


        /// <summary>
        /// Uses the same probe-or-launch pattern as the recovery handler, with HelpGrid as the grid
        /// to hide.
        /// </summary>
        private void HelpDesk_Btn_Click(object sender, RoutedEventArgs e)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                // The folder layout differs by OS: the 64-bit path adds a PELRAVEL parent folder
                // that the 32-bit path below doesn't have.
                string helpDesk = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"PELRAVEL\Help Desk", "PELRAVEL Help Desk.exe");

                if (System.IO.File.Exists(helpDesk))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(helpDesk);
                }
                else
                {
                    HelpGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            else
            {
                string helpDesk = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Help Desk", "PELRAVEL Help Desk.exe");

                if (System.IO.File.Exists(helpDesk))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(helpDesk);
                }
                else
                {
                    HelpGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
        }


        private void registration_btn_Click(object sender, RoutedEventArgs e)
        {
            // Always opens the registration site. Nothing checks whether a local program is
            // installed.
            System.Diagnostics.Process.Start("https://register.vendor.example");
        }

        /// <summary>
        /// Uses the same probe-or-launch pattern, hiding BattertGrid when the calibration
        /// executable is absent.
        /// </summary>
        private void Battery_Btn_Click(object sender, RoutedEventArgs e)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                // The 64-bit path is under ProgramFilesX86\PELRAVEL; the 32-bit path below goes
                // straight under Program Files.
                string calibration = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"PELRAVEL\Battery Calibration", "PELRAVELBatteryCalibration.exe");

                if (System.IO.File.Exists(calibration))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(calibration);
                }
                else
                {
                    BattertGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            else
            {
                string calibration = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"Battery Calibration", "PELRAVELBatteryCalibration.exe");

                if (System.IO.File.Exists(calibration))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(calibration);
                }
                else
                {
                    BattertGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
        }

        private void btn_OkRemoveTag_Click(object sender, RoutedEventArgs e)
        {
            // Hidden keeps the grid's layout space, unlike the Collapsed used for missing tools,
            // so the surrounding layout does not shift.
            grid_LayoutRoot_RemoveTag.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Uses the same probe-or-launch pattern, hiding FeatureNavigatorGrid when the executable
        /// is missing.
        /// </summary>
        private void Feature_Btn_Click(object sender, RoutedEventArgs e)
        {
            if (Environment.Is64BitOperatingSystem)
            {
                string feature = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"PELRAVEL\PELRAVEL Feature Navigator", "PELRAVEL Feature Navigator.exe");

                if (System.IO.File.Exists(feature))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(feature);
                }
                else
                {
                    FeatureNavigatorGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }
            else
            {
                // The 32-bit path puts the navigator folder directly under ProgramFiles, without
                // the extra parent folder used in the 64-bit branch.
                string feature = Libraries.FileProcess.CombinePath(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "PELRAVEL Feature Navigator", "PELRAVEL Feature Navigator.exe");

                if (System.IO.File.Exists(feature))
                {
                    if (firstLoad)
                        return;

                    GalvoZa.Libraries.FileProcess.StartExecutionThread(feature);
                }
                else
                {
                    FeatureNavigatorGrid.Visibility = Visibility.Collapsed;
                    return;
                }
            }

        }


    }
}
