/*
 * Drives the launcher panel over the AppManager taken from the DataContext. A filtered view of
 * AppItems shows the non-blank apps of the tag selected in listTags and is refreshed when that
 * selection changes. Buttons run, add and delete apps and add, rename or delete tags, passing the
 * work to the manager, while the Add button follows the blank end entry.
 */
using System.Linq;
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
            // The filter reads SelectedTag each time it runs, so a new selection shows only after
            // apps.Refresh().
            apps = new ListCollectionView(manager.AppItems)
            {
                Filter = item => SelectedTag != null && !string.IsNullOrEmpty(((AppItem)item).File) && ((AppItem)item).Tag == SelectedTag.Name
            };
            listApps.ItemsSource = apps;
            listTags.SelectedIndex = 0;
            // Add is offered only while AppItems ends with its blank entry (fewer than 12 apps).
            btnAddApp.IsEnabled = HasRoom;
            manager.AppItems.CollectionChanged += (s, e) => btnAddApp.IsEnabled = HasRoom;
        }

        private bool HasRoom
        {
            // Reads the last entry, so AppItems must never be empty.
            get { return string.IsNullOrEmpty(manager.AppItems[manager.AppItems.Count - 1].File); }
        }

        private TagItem SelectedTag
        {
            get { return listTags.SelectedItem as TagItem; }
        }

        private void listTags_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedTag != null)
                txtTagName.Text = SelectedTag.Name;
            // Refresh reruns the filter for the new tag; the text box gets the tag's name so it
            // can be renamed.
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
            TagItem tag = SelectedTag;
            // Tags whose IsNotDefaultTag is false cannot be deleted.
            if (tag == null || !tag.IsNotDefaultTag)
                return;
            // The tag's apps go with it, or they would stay in AppItems unseen.
            foreach (AppItem app in manager.AppItems.Where(a => a.Tag == tag.Name && !string.IsNullOrEmpty(a.File)).ToList())
                manager.DeleteApp(app);
            // The apps were copied with ToList because DeleteApp changes AppItems while the loop
            // runs; the tag goes only after its apps.
            manager.DeleteTag(tag);
        }

        private void btnRenameTag_Click(object sender, RoutedEventArgs e)
        {
            TagItem tag = SelectedTag;
            if (tag == null || string.IsNullOrWhiteSpace(txtTagName.Text))
                return;
            string oldName = tag.Name;
            tag.Name = txtTagName.Text.Trim();
            // Apps follow the new name: every app tagged "Games" is retagged when "Games" becomes
            // "Play".
            foreach (AppItem app in manager.AppItems)
            {
                if (app.Tag == oldName)
                    app.Tag = tag.Name;
            }
            // RemaneTag returns the index that reselects the renamed tag; both Save calls follow,
            // first with true and then with false.
            listTags.SelectedIndex = manager.RemaneTag(tag);
            manager.Save(true);
            manager.Save(false);
        }
    }
}
