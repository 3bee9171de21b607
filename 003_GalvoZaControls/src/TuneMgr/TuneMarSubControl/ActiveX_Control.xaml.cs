/*
 * Decides at construction whether the control is usable by querying a local HTTP service, and
 * collapses the control if the service is unreachable or reports no support. When supported, it
 * marks the shared TuneMgr resource as supporting the feature. It then sends the current state of
 * both toggles to the service before wiring their Click events. Each toggle handler writes its
 * checked state into Settings.Default, sends an on/off command through the main window's
 * HttpWebCommand, and saves the settings.
 */
using GalvoZa.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace GalvoZa.Controls.TuneMgr.TuneMarSubControl
{
    /// <summary>
    /// ActiveX_Control.xaml 的互動邏輯
    /// </summary>
    public partial class ActiveX_Control : UserControl
    {
        TuneMgr tuneMer;
        public ActiveX_Control()
        {
            // The support check is a blocking HTTP request inside the constructor; when it fails,
            // InitializeComponent is skipped, so the named toggles and tuneMer stay unset and only
            // Visibility is changed.
            if (check_Can_support_Active_X())
            {
                InitializeComponent();
                tuneMer = Application.Current.FindResource("TuneMgrDataSource") as TuneMgr;
                tuneMer.IsSupport_X_Booost = true;
                // The handlers are called with null arguments before subscribing, so the toggles'
                // initial XAML state is applied to the service and settings at startup; neither
                // handler reads its arguments.
                DeskBtn_onoff_Click(null, null);
                toggleBtn_onoff_Click(null, null);

                toggleBtn_onoff.Click += toggleBtn_onoff_Click;
                DeskBtn_onoff.Click += DeskBtn_onoff_Click;
            }
            else
                Visibility = Visibility.Collapsed;
        }

        private void DeskBtn_onoff_Click(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault already yields false for null, so only an explicit true counts as
            // on; an indeterminate toggle switches the feature off.
            if (DeskBtn_onoff.IsChecked.GetValueOrDefault() && DeskBtn_onoff.IsChecked.HasValue)
            {
                Settings.Default.ActiveX_DESK = true;
                Active_X_Disk_ONOFF(true);
            }
            else
            {
                Settings.Default.ActiveX_DESK = false;
                Active_X_Disk_ONOFF(false);
            }
            // Settings are persisted through MainWindow.DefualtSetting after every click, whether
            // the state changed or not.
            MainWindow.DefualtSetting.Save();
        }

        private void toggleBtn_onoff_Click(object sender, RoutedEventArgs e)
        {
            if (toggleBtn_onoff.IsChecked.GetValueOrDefault() && toggleBtn_onoff.IsChecked.HasValue)
            {
                Settings.Default.ActiveX_USB = true;
                Active_X_USB_ONOFF(true);
            }
            else
            {
                Settings.Default.ActiveX_USB = false;
                Active_X_USB_ONOFF(false);
            }
            MainWindow.DefualtSetting.Save();
        }

        private void Active_X_Disk_ONOFF(bool status)
        {
            // The initial value is replaced in both branches; only the optimize value differs
            // between on and off.
            var url = @"http://localhost:5673/activex/disk?set optimize 0";
            if (status)
                url = @"http://localhost:5673/activex/disk?set optimize 1";
            else
                url = @"http://localhost:5673/activex/disk?set optimize 0";
            ((MainWindow)Application.Current.MainWindow).HttpWebCommand(url);
        }

        private void Active_X_USB_ONOFF(bool status)
        {
            var url = @"http://localhost:5673/activex/usb?set optimize 0";
            if (status)
                url = @"http://localhost:5673/activex/usb?set optimize 1";
            else
                url = @"http://localhost:5673/activex/usb?set optimize 0";

            ((MainWindow)Application.Current.MainWindow).HttpWebCommand(url);
        }

        /// <summary>
        /// Returns true only when the help request gets status OK and the body does not contain
        /// "Not Supported!". GetResponse throws for error statuses and for an unreachable service,
        /// and the catch turns any exception into false.
        /// </summary>
        private bool check_Can_support_Active_X()
        {
            var url = @"http://localhost:5673/activex/help";

            try
            {
                var webReq = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(url);
                var Res = (System.Net.HttpWebResponse)webReq.GetResponse();
                if (Res.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var sim = Res.GetResponseStream();
                    System.IO.StreamReader sr = null;
                    // Decodes with the response's declared charset when one is given, otherwise
                    // with StreamReader's default encoding.
                    if (Res.CharacterSet == null)
                    {
                        sr = new System.IO.StreamReader(sim);
                    }
                    else
                    {
                        sr = new System.IO.StreamReader(sim, System.Text.Encoding.GetEncoding(Res.CharacterSet));
                    }
                    var outStr = sr.ReadToEnd();
                    Res.Close();
                    sr.Close();

                    if (outStr.Contains("Not Supported!"))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
            }

            catch
            {
                return false;
            }


            // Reached when the response status is not OK but no exception was thrown.
            return false;

        }
    }
}
