using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalvoZa.Controls.AppMgr
{
    /// <summary>
    /// The launcher: the apps of the chosen tag (a click runs one), and the tags themselves.
    /// </summary>
    public partial class AppManagerView : UserControl
    {
        private readonly AppManager manager;
        private readonly ListCollectionView apps;

        public AppManagerView()
        {
            InitializeComponent();
            manager = (AppManager)DataContext;
            apps = new ListCollectionView(manager.AppItems)
            {
                Filter = item => SelectedTag != null && !string.IsNullOrEmpty(((AppItem)item).File) && ((AppItem)item).Tag == SelectedTag.Name
            };
            listApps.ItemsSource = apps;
            listTags.SelectedIndex = 0;
        }

        private TagItem SelectedTag
        {
            get { return listTags.SelectedItem as TagItem; }
        }

        private void listTags_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedTag != null)
                txtTagName.Text = SelectedTag.Name;
            apps.Refresh();
        }

        private void btnApp_Click(object sender, RoutedEventArgs e)
        {
            manager.Execute((AppItem)((FrameworkElement)sender).DataContext);
        }

        private void btnAddApp_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedTag != null)
                manager.AddApp(SelectedTag.Name);
        }

        private void btnDeleteApp_Click(object sender, RoutedEventArgs e)
        {
            manager.DeleteApp((AppItem)((FrameworkElement)sender).DataContext);
        }

        private void btnAddTag_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(txtTagName.Text))
                manager.AddTag(txtTagName.Text.Trim());
        }

        private void btnDeleteTag_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedTag != null && SelectedTag.IsNotDefaultTag)
                manager.DeleteTag(SelectedTag);
        }

        private void btnRenameTag_Click(object sender, RoutedEventArgs e)
        {
            TagItem tag = SelectedTag;
            if (tag == null || string.IsNullOrWhiteSpace(txtTagName.Text))
                return;
            string oldName = tag.Name;
            tag.Name = txtTagName.Text.Trim();
            foreach (AppItem app in manager.AppItems)
            {
                if (app.Tag == oldName)
                    app.Tag = tag.Name;
            }
            listTags.SelectedIndex = manager.RemaneTag(tag);
            manager.Save(true);
            manager.Save(false);
        }
    }
}
