/*
 * Keeps two user lists for a program launcher: the programs that can be started, each with an icon
 * built from its file, and the tags used to group them. Both are held in ObservableCollections so
 * bound views follow every insert and remove, and each is saved as JSON in its own file in the
 * application settings folder. The constructor loads programs, appends one blank item that stays
 * at the end as a free slot, then loads tags; AddApp and DeleteApp keep that slot in place. Every
 * add or delete writes the affected file at once through Save, whose flag picks tags or programs.
 * Icons are never taken from the saved text: ImageIcon rebuilds them by resolving a shortcut to
 * its target, extracting an icon and turning its handle into an ImageSource.
 */
using IWshRuntimeLibrary;
using GalvoZa.Converters;
using GalvoZa.Libraries;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using File = System.IO.File;

namespace GalvoZa.Controls.AppMgr
{
    /// <summary>
    /// Implements INotifyPropertyChanged so that replacing AppItems, Tags or ShowTips as a whole is
    /// reported to bindings; changes inside the collections are reported by ObservableCollection
    /// itself.
    /// </summary>
    public class AppManager : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional call makes raising safe with no subscribers; the name passed must
        /// match the property name exactly, or bindings to that property will not refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Null until the constructor assigns it through AppItems. Save(false) serializes this
        /// field directly, so the trailing blank item is written to the file along with the real
        /// entries.
        /// </summary>
        ObservableCollection<AppItem> m_AppItems;

        public ObservableCollection<AppItem> AppItems
        {
            get { return m_AppItems; }
            // The event is raised on every assignment, even when the same collection is assigned
            // again.
            set
            {
                m_AppItems = value;
                OnPropertyChanged("AppItems");
            }
        }

        /// <summary>
        /// Starts as an empty collection, but the constructor replaces it with the result of
        /// LoadTags. Save(true) serializes this field.
        /// </summary>
        ObservableCollection<TagItem> m_sTags = new ObservableCollection<TagItem>();
        public ObservableCollection<TagItem> Tags
        {
            get { return m_sTags; }
            set
            {
                m_sTags = value;
                OnPropertyChanged("Tags");
            }
        }

        /// <summary>
        /// Starts true; the shown code only stores the value and reports changes to it.
        /// </summary>
        bool m_bShowTips = true;
        public bool ShowTips
        {
            get { return m_bShowTips; }
            set
            {
                m_bShowTips = value;
                OnPropertyChanged("ShowTips");
            }
        }

        /// <summary>
        /// Order matters: the blank slot must be added after loading, because LoadApps drops any
        /// saved entry whose file does not exist, which removes a saved blank item too.
        /// </summary>
        public AppManager()
        {
            AppItems = LoadApps();
            // The blank item has no File; AddApp inserts new programs just before it, and
            // DeleteApp adds a new one when the last item has a file.
            AppItems.Add(new AppItem());
            Tags = LoadTags();
        }

        /// <summary>
        /// Never returns null. The result is the saved list without entries whose file no longer
        /// exists, an empty list if the file is missing, or an empty list if reading or parsing
        /// throws.
        /// </summary>
        public ObservableCollection<AppItem> LoadApps()
        {
            getPelravel_Description();
            // The same path that Save(false) writes to, so a saved list is read back here on the
            // next start.
            string fpApps = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_APPS__);
            if (File.Exists(fpApps))
            {
                try
                {
                    string appsContent = File.ReadAllText(fpApps);

                    //2019.8.9 in order to fix next issue: can't update old bitmapsource.
                    appsContent = appsContent.Replace("System.Windows.Media.Imaging.BitmapImage", "");

                    // Both image type names are removed before parsing. IconImage is rebuilt from
                    // File for every entry kept below, so whatever the saved text held for it is
                    // not used.
                    // An entry that fails to parse is logged and left out, so the others are kept.
                    List<AppItem> apps = JsonConvert.DeserializeObject<List<AppItem>>(appsContent.Replace("System.Windows.Interop.InteropBitmap", ""),
                        new JsonSerializerSettings { Error = (sender, args) => { Helpers.Log(args.ErrorContext.Error.Message); args.ErrorContext.Handled = true; } });

                    // Runs from the end toward index 0 so that RemoveAt only shifts entries that
                    // were already visited. For example, with three entries where the middle file
                    // is gone, removing index 1 moves the old index 2 entry down, and it has
                    // already been handled.
                    for (int i = apps.Count - 1; i >= 0; i--)
                    {
                        // File.Exists returns false for null or empty paths, so a saved blank
                        // slot, or an entry whose program was uninstalled or moved, is removed
                        // here instead of shown.
                        if (File.Exists(apps[i].File))
                        {
                            // An icon that cannot be read leaves this entry without one.
                            try
                            {
                                apps[i].IconImage = ImageIcon(apps[i].File);
                            }
                            catch (Exception ex)
                            {
                                Helpers.Log(ex.Message);
                            }
                        }
                        else
                            apps.RemoveAt(i);
                    }

                    // The kept entries are copied into a new ObservableCollection, which the
                    // constructor then assigns through the notifying AppItems setter.
                    return new ObservableCollection<AppItem>(apps);
                }
                catch (Exception ex)
                {
                    // Reached when reading fails, or when the content parses to null (for example
                    // the text "null"), because apps.Count then throws. The error is logged and
                    // control falls through to the empty collection below.
                    Helpers.Log(ex.Message);
                }
            }
            else
            {
                // A missing settings file is the normal first-run case and yields an empty list
                // without logging.
                List<AppItem> apps = new List<AppItem>();
                return new ObservableCollection<AppItem>(apps);
            }
            return new ObservableCollection<AppItem>();
        }

        /// <summary>
        /// Returns the saved tags, or a single built-in tag when the file is missing, cannot be
        /// read or parsed, or holds an empty list. The caller never receives an empty collection.
        /// </summary>
        public ObservableCollection<TagItem> LoadTags()
        {
            string fpTags = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_TAGS__);
            if (File.Exists(fpTags))
            {
                try
                {
                    string tagsContent = File.ReadAllText(fpTags);

                    // The variable is named apps but holds TagItem entries.
                    List<TagItem> apps = JsonConvert.DeserializeObject<List<TagItem>>(tagsContent);

                    // An empty saved list is treated like a missing file and falls through to the
                    // built-in tag, so the tag list always has at least one entry.
                    if (apps.Count > 0)
                        return new ObservableCollection<TagItem>(apps);
                }
                catch (Exception ex)
                {
                    // A parse failure, or a null result that makes Count throw, is logged and also
                    // falls through to the built-in tag.
                    Helpers.Log(ex.Message);
                }
            }

            // The built-in tag takes its display name from the first merged resource dictionary
            // under the key AppMgr_Tag_Standard, and IsNotDefaultTag is false to mark it as the
            // default one.
            return new ObservableCollection<TagItem>()
            {
                new TagItem()
                {
                    Name = Application.Current.Resources.MergedDictionaries[0]["AppMgr_Tag_Standard"].ToString(),
                    IsNotDefaultTag = false

                }
            };
        }

        /// <summary>
        /// Writes either the tag list or the program list as JSON, chosen by the flag, and returns
        /// false after logging if any step throws. The callers in this class ignore the return
        /// value.
        /// </summary>
        public bool Save(bool IsSavingTags = false)
        {
            string writeFileName = "";
            if (IsSavingTags)
                writeFileName = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_TAGS__);
            else
                writeFileName = FileProcess.CombinePath(Constants.__FOLDER_PATH_TO_APPLICATION_SETTINGS__, Constants.__FN_APPS__);            

            try
            {
                // Runs inside the try, so a failure here is logged and reported like a failed
                // write.
                FileProcess.FileExistence(writeFileName);

                string wfContent = "";
                if (IsSavingTags)
                    wfContent = JsonConvert.SerializeObject(this.m_sTags);
                else
                    wfContent = JsonConvert.SerializeObject(this.m_AppItems);

                // WriteAllText replaces the whole file, so the saved content is always the full
                // current collection, never an append.
                File.WriteAllText(writeFileName, wfContent);
            }
            catch (Exception ex)
            {
                // The message names the file, so a log line shows whether the tag file or the
                // program file failed.
                Helpers.Log("[ERROR]: Save file \"" + writeFileName + "\" failed. " + ex.Message);
                Helpers.ShowDebug(ex.Message, false);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing for an item with no path, such as the blank slot, or for a path that no
        /// longer exists; only existing files are passed on to be started.
        /// </summary>
        public void Execute(AppItem appItem)
        {
            if (!string.IsNullOrEmpty(appItem.File))
            {
                if (File.Exists(appItem.File))
                {
                    //2019.8.9 move to new thread(task), just in order to prevent color change due the signal.
                    FileProcess.StartExecutionThread(appItem.File);
                }
            }
        }

        /// <summary>
        /// Lets the user pick one program or shortcut and adds it, carrying the given tag, just
        /// before the blank slot, then saves the program list. Any exception is logged and
        /// swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void AddApp(string tag)
        {
            try
            {
                // The dialog opens in the shared Start Menu Programs folder. DereferenceLinks is
                // false so that picking a .lnk returns the shortcut's own path, not its target;
                // ImageIcon resolves the target later when building the icon.
                var dlg = new Microsoft.Win32.OpenFileDialog
                {
                    //FOLDERID_COMMON_START_MENU
                    // => %ProgramData%\\Microsoft\\Windows\\Start Menu\\Programs
                    InitialDirectory = Environment.GetEnvironmentVariable("ProgramData") + "\\Microsoft\\Windows\\Start Menu\\Programs",
                    Multiselect = false,
                    DereferenceLinks = false,
                    Filter = "Executable Files (*.exe)|*.exe|Shortcut Files (*.lnk)|*.lnk"
                };

                // ShowDialog returns a nullable bool; comparing with true treats both cancel
                // (false) and null as no choice.
                var showResult = dlg.ShowDialog();
                string targetFile = "";
                if (showResult == true)
                {
                    targetFile = dlg.FileName;

                    if (!string.IsNullOrWhiteSpace(targetFile))
                    {
                        AppItem app = new AppItem();
                        app.File = targetFile;
                        // The display name is the file name without its folder or extension, for
                        // example "Tool One" for a path ending in "\Tool One.lnk".
                        app.Name = System.IO.Path.GetFileNameWithoutExtension(app.File);

                        // Building the icon happens before the item is inserted, so an exception
                        // here means nothing is added and nothing is saved.
                        app.IconImage = ImageIcon(app.File);
                        app.Description = "";
                        app.Size = "";
                        app.Tag = tag;

                        // Inserting at Count - 1 keeps the blank slot last. With ten programs plus
                        // the slot (11 items), insertion gives 12 and nothing is removed. With
                        // eleven programs plus the slot, insertion gives 13 and RemoveAt drops the
                        // slot, leaving twelve programs. If the list already holds twelve programs
                        // and no slot, the new one goes before the twelfth and the former twelfth
                        // is dropped.
                        AppItems.Insert(AppItems.Count - 1, app);
                        if (AppItems.Count > 12)
                            AppItems.RemoveAt(AppItems.Count - 1);

                        // The program list is written right away, so an added program survives a
                        // restart without any other save.
                        Save(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Helpers.Log(ex.Message);
            }
        }

        /// <summary>
        /// Removes the item, restores the blank slot when the list has become full programs only,
        /// and writes the program list. At least one item must remain after removal, because the
        /// last item is read by index.
        /// </summary>
        public void DeleteApp(AppItem appItem)
        {
            AppItems.Remove(appItem);
            // For example, twelve programs and no slot, minus one, leaves eleven programs whose
            // last item has a file, so a new blank slot is added. If the slot was already last,
            // nothing is added.
            if (!string.IsNullOrEmpty(AppItems[AppItems.Count - 1].File))
                AppItems.Add(new AppItem());
            Save(false);
        }

        /// <summary>
        /// Adds a tag while fewer than five exist, keeping a search-result tag at the end, and
        /// saves the tag list unless the added tag is itself the search-result tag. When five tags
        /// already exist the call does nothing.
        /// </summary>
        public void AddTag(string newTagName, bool isNotDefaultTag = true)
        {
            if (Tags != null)
            {
                // The limit of five counts every tag, including the built-in one and a
                // search-result tag if present.
                if (Tags.Count < 5)
                {
                    // The last tag is compared case-insensitively with the localized search-result
                    // name; if it matches, the new tag goes just before it so the search-result
                    // tag stays last.
                    if (Tags[Tags.Count - 1].Name.Equals(Application.Current.Resources.MergedDictionaries[0]["AppMgr_Tag_SearchResult"].ToString(),
                                                        StringComparison.OrdinalIgnoreCase))
                        Tags.Insert(Tags.Count - 1, new TagItem { Name = newTagName, IsNotDefaultTag = isNotDefaultTag });
                    else
                        Tags.Add(new TagItem { Name = newTagName, IsNotDefaultTag = isNotDefaultTag });

                    // This comparison is ordinal and case-sensitive. Adding the search-result tag
                    // skips the write, though a later save of any other tag change serializes the
                    // whole list, including it.
                    if (!newTagName.Equals(Application.Current.Resources.MergedDictionaries[0]["AppMgr_Tag_SearchResult"].ToString()))
                        Save(true);
                }
            }
        }

        /// <summary>
        /// Removes the tag and writes the tag list. Programs keep their Tag text; nothing here
        /// changes items that used the removed tag.
        /// </summary>
        public void DeleteTag(TagItem tag)
        {
            Tags.Remove(tag);
            Save(true);
        }

        /// <summary>
        /// Puts the given tag back at its own index by a remove followed by an insert, which makes
        /// the collection raise both notifications so views redraw that entry, and returns the
        /// index. tempTag is assigned the same object, so the same instance is reinserted. The tag
        /// must be in the list: for an unknown tag, IndexOf gives -1 and Insert throws.
        /// </summary>
        public int RemaneTag(TagItem tag)
        {
            TagItem tempTag = new TagItem();
            tempTag = tag;
            int indexOfCurrTag = Tags.IndexOf(tag);
            Tags.Remove(tag);           
            Tags.Insert(indexOfCurrTag, tempTag);
            return indexOfCurrTag;
        }

        #region Private

        /// <summary>
        /// Loads an image file fully into a BitmapImage. FileMode.Open makes a missing file throw.
        /// </summary>
        BitmapImage readImage(string filePath)
        {
            string fileName = filePath;
            FileStream imageStreamSource = new FileStream(fileName, FileMode.Open);
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = imageStreamSource;
            // OnLoad makes EndInit read the whole stream into memory, which is why the stream can
            // be closed just after while the bitmap stays usable.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            imageStreamSource.Close();
            return bitmap;
        }

        /// <summary>
        /// Puts an icon for an executable into splitIcons, taken from the file's first icon and
        /// passed through SplitIcon, or the Windows-associated icon if any step throws. indexIcon
        /// is a value parameter, so assigning it does not change the caller's variable; only
        /// splitIcons reaches the caller.
        /// </summary>
        private void ExtractIcon(string filePath, Icon indexIcon, ref Icon splitIcons)
        {
            try
            {
                using (IconExtractor iconExtractor = new IconExtractor(filePath))
                {
                    int iconCount = iconExtractor.IconCount;
                    for (int i = 0; i < iconCount; i++)
                    {
                        int aaa = iconExtractor.GetIcon(i).Height * iconExtractor.GetIcon(i).Width;
                    }

                    // The icon at index 0 is the one used; a file with no icons makes this call
                    // throw and lands in the fallback below.
                    indexIcon = iconExtractor.GetIcon(0);
                }

                // Runs after the extractor is disposed; an exception here also leads to the
                // associated-icon fallback.
                splitIcons = IconExtractor.SplitIcon(indexIcon);
            }
            catch
            {
                // Icon.ExtractAssociatedIcon gives the icon the shell shows for the file, so a
                // file whose own icons cannot be read still gets one.
                splitIcons = Icon.ExtractAssociatedIcon(filePath);
            }
        }

        /// <summary>
        /// Returns null for a missing file; otherwise chooses an icon source by extension and
        /// converts it to an ImageSource. Shortcuts and executables go through ExtractIcon; other
        /// files use the image from FileToIconConverter unless it reports a small size, in which
        /// case the associated icon is used.
        /// </summary>
        private ImageSource ImageIcon(string filePath)
        {
            if (!File.Exists(filePath)) return null;

            ImageSource imgOfApp = null;
            Icon iIcon = null;
            Icon splitIcons = null;
            bool exceptionFound = false;

            // Lowercasing lets ".EXE" or ".LNK" take the same branches as lowercase extensions.
            string extension = System.IO.Path.GetExtension(filePath).ToLower();
            string new_filePath = filePath;
            switch (extension)
            {
                case ".lnk":
                    try
                    {
                        // A shortcut is read through the Windows Script Host shell object; if that
                        // fails, the .lnk path itself is kept.
                        var shell = new WshShell();
                        IWshShortcut link = (IWshShortcut)shell.CreateShortcut(filePath);
                        new_filePath = link.TargetPath;
                    }
                    catch
                    {
                        new_filePath = filePath;
                    }

                    // If the target does not exist, splitIcons stays null, the conversion below
                    // throws on it, and its catch falls back to the associated icon of the .lnk
                    // file.
                    if (!File.Exists(new_filePath)) break;

                    ExtractIcon(new_filePath, iIcon, ref splitIcons);

                    break;
                case ".exe":
                    ExtractIcon(new_filePath, iIcon, ref splitIcons);

                    break;
                default:

                    // For any other extension the converter's jumbo image becomes the result.
                    // exceptionFound is set only to keep that image and skip the icon conversion
                    // below.
                    FileToIconConverter fileToIconConverter = new FileToIconConverter();
                    imgOfApp = fileToIconConverter.addToDic(new_filePath, FileToIconConverter.IconSize.jumbo);

                    // When the converter reports a small size, the associated icon is taken
                    // instead and replaces the converter's image in the conversion step below.
                    if (fileToIconConverter.IssmallSize)
                        splitIcons = Icon.ExtractAssociatedIcon(filePath);
                    else
                        exceptionFound = true;

                    break;
            }

            // A null or unusable splitIcons makes the conversion throw; the catch then converts
            // the associated icon of the original path, so a shortcut falls back to the .lnk's own
            // icon, not its target's.
            if (!exceptionFound)
            {
                try
                {
                    imgOfApp = ChangeIconToImageSource(splitIcons);
                }
                catch
                {
                    splitIcons = Icon.ExtractAssociatedIcon(filePath);
                    imgOfApp = ChangeIconToImageSource(splitIcons);
                }
            }
            // The image holds its own copy of the pixels, so the icon's handle is freed here.
            splitIcons?.Dispose();
            return imgOfApp;
        }

        /// <summary>
        /// Int32Rect.Empty takes the whole icon and FromEmptyOptions keeps its own size. A null
        /// icon throws here, which ImageIcon relies on to reach its fallback.
        /// </summary>
        private ImageSource ChangeIconToImageSource(Icon icon)
        {
            ImageSource iconImageSource = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            return iconImageSource;
        }

        /// <summary>
        /// Builds a fixed list of fifteen entries, each pairing a display name in Item with
        /// per-language text in CN, TW and US (and RU on some) and an absolute install path in
        /// ImagePath. Several Item values repeat with different paths, so one program can be
        /// matched at each place it may be installed.
        /// </summary>
        internal static List<Description_PELRAVEL_Project> getPelravel_Description()
        {
            List<Description_PELRAVEL_Project> PELRAVEL_Apps = new List<Description_PELRAVEL_Project>();

            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "SCM",
                CN = "SCM",
                TW = "SCM",
                US = "SCM",
                ImagePath = @"C:\Program Files (x86)\SCM\SCM.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "SCM",
                CN = "SCM",
                TW = "SCM",
                US = "SCM",
                ImagePath = @"C:\Program Files\SCM\SCM.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Shortcut Manager",
                CN = "CN",
                TW = "Nahimic служит для улучшения качества звука и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.",
                US = "Shortcut Manager is a customized keyboard macro management software. It can program individual keys to execute a string of commands, use them to quick launch everyday programs or even customize the keyboard color scheme to streamline work habits and personalize your notebook.",
                ImagePath = @"C:\Program Files (x86)\PELRAVEL\Shortcut Manager\Shortcut Manager.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "SteelSeries Engine",
                CN = "CN",
                TW = "SteelSeries Engine 是一個能夠客製化與管理巨集鍵/背光鍵盤的軟體工具.\r\n"
                    + "1.SteelSeries Engine是一個巨集鍵配置管理的工具程式\r\n"
                    + "2.提供四個階層設定，讓遊戲玩家得已針對四種不同使用情境或遊戲進行設定，並迅速進行階層間的切換.\r\n"
                    + "3.提供六種鍵盤LED模式\r\n"
                    + "4.能夠因應主要遊戲，預先配置個人化鍵盤設定",
                US = "SSE is a customized keyboard macro and backlight keyboard management tool." + "\r\n"
                    + "1.SteelSeries Engine is a macro configuration management application\r\n"
                    + "2.There are 4 layers for gamers to set 4 usage scenario or game and can quickly switch layer without interrupted.\r\n"
                    + "3.Provides six keyboard LED modes\r\n"
                    + "4.Provides predefined profiles for common games which can be used directly or as templates for your custom macros",
                ImagePath = @"C:\Program Files\SteelSeries\SteelSeries Engine\SteelSeriesEngine.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "SteelSeries Engine III",
                CN = "CN",
                TW = "tw",
                US = "SteelSeries Engine 3 is a customized keyboard macro and backlight keyboard management tool.\r\n" +
                        "1. 7 keyboard LED modes\r\n" +
                        "2. Create unlimited custom profiles for all SteelSeries accessories.\r\n" +
                        "3. More flexible interface which allows users customize the layout of the features.\r\n" +
                        "4. Easily edit and revise the backlight color lively and Macros keys delay time.\r\n" +
                        "5. Supports Cloud system, just login then backup and sync up all devices.",
                ImagePath = @"C:\Program Files\SteelSeries\SteelSeries Engine 3\SteelSeriesEngine3Client.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "PELRAVEL True Color",
                CN = "CN",
                TW = "tw",
                US = "True Color technology guarantees a close to 100% sRBG panel color calibration. With the preset color mode settings allow the user to select the ideal color setting for different usage scenarios. \r\n" +
                    "1. 100% Panel Color Inspection / Calibration.\r\n" +
                    "2. 6 color modes. (Gamer / Anti Blue / sRGB / Designer / Office / Movie)\r\n" +
                    "3. Profile Sharing permits you to share your True Color settings to other users.\r\n" +
                    "4. App Sync can customize your Apps at startup with different color modes.",
                ImagePath = @"C:\Program Files\Portrait Displays\PELRAVEL True Color\PelravelTrueColor.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Nahimic",
                CN = "CN",
                RU = "Nahimic служит для улучшения качества звука " +
                    "и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.",
                TW = "Nahimic служит для улучшения качества звука и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1..\r\n" +
                    "2.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.\r\n" +
                    "3.Предусмотрены следующие звуковые эффекты: Прослушивание MIC (циклическое воспроизведение), Voice Leveler (Тональность), Noise Gate (Устранение тоновых шумов), Noise Reduction (Шумоподавление) и Automatic calibration (Автоматическая калибровка).\r\n" +
                    "4.Магнитофон HD с функцией автоматического запуска.",
                US = "Nahimic is designed to improve the high fidelity audio quality, and can provide an accurate and extremely realistic 3D spatial audio experience.\r\n" +
                    "1. Audio effects includes Bass Boost, Virtual Surround, Reverb, Frequency Leveler, Volume Boost and Voice Clarity for analog playback devices.\r\n" +
                    "2. Audio Effects including Listen to your MIC (loopback feature), Voice Leveler, Noise Gate, Noise Reduction and Automatic calibration.\r\n" +
                    "3. HD Audio Recorder with automatic launch feature.",
                ImagePath = @"C:\Program Files\Nahimic\NahimicPELRAVEL\UserInterface\NahimicMSIUILauncher.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Nahimic",
                CN = "CN",
                RU = "Nahimic служит для улучшения качества звука " +
                    "и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.",
                TW = "Nahimic служит для улучшения качества звука и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1..\r\n" +
                    "2.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.\r\n" +
                    "3.Предусмотрены следующие звуковые эффекты: Прослушивание MIC (циклическое воспроизведение), Voice Leveler (Тональность), Noise Gate (Устранение тоновых шумов), Noise Reduction (Шумоподавление) и Automatic calibration (Автоматическая калибровка).\r\n" +
                    "4.Магнитофон HD с функцией автоматического запуска.",
                US = "Nahimic is designed to improve the high fidelity audio quality, and can provide an accurate and extremely realistic 3D spatial audio experience.\r\n" +
                    "1. Audio effects includes Bass Boost, Virtual Surround, Reverb, Frequency Leveler, Volume Boost and Voice Clarity for analog playback devices.\r\n" +
                    "2. Audio Effects including Listen to your MIC (loopback feature), Voice Leveler, Noise Gate, Noise Reduction and Automatic calibration.\r\n" +
                    "3. HD Audio Recorder with automatic launch feature.",
                ImagePath = @"C:\Program Files\Nahimic\NahimicPELRAVEL\UserInterface\x64\NahimicPELRAVELSvc64.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Nahimic",
                CN = "CN",
                RU = "Nahimic служит для улучшения качества звука " +
                    "и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.",
                TW = "Nahimic служит для улучшения качества звука и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1..\r\n" +
                    "2.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.\r\n" +
                    "3.Предусмотрены следующие звуковые эффекты: Прослушивание MIC (циклическое воспроизведение), Voice Leveler (Тональность), Noise Gate (Устранение тоновых шумов), Noise Reduction (Шумоподавление) и Automatic calibration (Автоматическая калибровка).\r\n" +
                    "4.Магнитофон HD с функцией автоматического запуска.",
                US = "Nahimic is designed to improve the high fidelity audio quality, and can provide an accurate and extremely realistic 3D spatial audio experience.\r\n" +
                    "1. Audio effects includes Bass Boost, Virtual Surround, Reverb, Frequency Leveler, Volume Boost and Voice Clarity for analog playback devices.\r\n" +
                    "2. Audio Effects including Listen to your MIC (loopback feature), Voice Leveler, Noise Gate, Noise Reduction and Automatic calibration.\r\n" +
                    "3. HD Audio Recorder with automatic launch feature.",
                ImagePath = @"C:\Program Files\Nahimic\NahimicPELRAVEL\UserInterface\NahimicPELRAVELSvc32.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Nahimic 2",
                CN = "CN",
                RU = "Nahimic служит для улучшения качества звука " +
                    "и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.",
                TW = "Nahimic служит для улучшения качества звука и обеспечивает точное и максимально реалистичное пространственное объемное звуковоспроизведение.\r\n" +
                    "1..\r\n" +
                    "2.Предусмотрены следующие звуковые эффекты: Bass Boost (Усиление басов), Virtual Surround (Виртуальное объемное звучание), Reverb (Реверберация), Frequency Leveler (Тональность), Volume Boost (Повышенная громкость) и Voice Clarity (Разборчивость голоса) для аналоговых адиоустройств.\r\n" +
                    "3.Предусмотрены следующие звуковые эффекты: Прослушивание MIC (циклическое воспроизведение), Voice Leveler (Тональность), Noise Gate (Устранение тоновых шумов), Noise Reduction (Шумоподавление) и Automatic calibration (Автоматическая калибровка).\r\n" +
                    "4.Магнитофон HD с функцией автоматического запуска.",
                US = "Nahimic is designed to improve the high fidelity audio quality, and can provide an accurate and extremely realistic 3D spatial audio experience.\r\n" +
                    "1. Audio effects includes Bass Boost, Virtual Surround, Reverb, Frequency Leveler, Volume Boost and Voice Clarity for analog playback devices.\r\n" +
                    "2. Audio Effects including Listen to your MIC (loopback feature), Voice Leveler, Noise Gate, Noise Reduction and Automatic calibration.\r\n" +
                    "3. HD Audio Recorder with automatic launch feature.",
                ImagePath = @"C:\Program Files\Nahimic\Nahimic2\UserInterface\Nahimic2UILauncher.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "XSplit Gamecaster",
                CN = "CN",
                TW = "tw",
                US = "XSplit Gamecaster lets you easily record your gaming experience and broadcast it live to Twitch, YouTube, UStream and more. It’s simple, easy to use and ideal for sharing your gameplay with friends, family or the world - or for capturing those perfect gaming moments, just for the heck of it.",
                ImagePath = @"C:\Program Files (x86)\SplitMediaLabs\XSplit Gamecaster\XSplit.Gamecaster.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "GeForce Experience",
                CN = "GeForce Experience 是 GeForce 显卡的伴侣应用。 它能够保持驱动程序始终为版本，可自动优化用户的游戏设置\r\n" +
                    "1.自动通知 NVIDIA 发布了哪些新驱动程序。 只需点一下鼠标，用户在不离开桌面的情况下即可直接更新驱动程序。\r\n" +
                    "2.可利用 NVIDIA 云端数据中心的强大能力来提供专为用户 PC 量身定制的设置。 点一下鼠标即可优化自己游戏的图形效果。 用户也可以使用定制的滑块来轻松设定自己想要的帧速率或图像质量。",
                TW = "GeForce Experience 是 GeForce 繪圖卡的一項隨附應用程式。它可以讓您的驅動程式保持在最新版本，並自動最佳化您的遊戲設定\r\n" +
                "1.在 NVIDIA 發布新版驅動程式時自動通知您。只要按一下滑鼠即可直接更新驅動程式，無需離開您的桌面。\r\n" +
                "2.運用 NVIDIA 雲端資料中心的能力，為電腦提供合適的最佳化設定。只要按一下，就可讓遊戲繪圖最佳化。您也可以使用自訂滑桿，輕鬆獲得您偏好的每秒顯示幀數或畫質。",
                US = "GeForce Experience is the companion application to your GeForce graphics card. It keeps your drivers up to date, it automatically optimizes your game settings\r\n" +
                    "Automatically notifies you of new driver releases from NVIDIA. With a single click, you can update the driver directly, without leaving your desktop.\r\n" +
                    "Uses the power of the NVIDIA cloud data center to provide optimal settings tailored to your PC. Optimize your game's graphics with a single click. Or use the custom slider to easily dial in your preferred framerate or image quality.",
                ImagePath = @"C:\Program Files (x86)\NVIDIA Corporation\NVIDIA GeForce Experience\LaunchGFExperience.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "GeForce Experience",
                CN = "GeForce Experience 是 GeForce 显卡的伴侣应用。 它能够保持驱动程序始终为版本，可自动优化用户的游戏设置\r\n" +
                    "1.自动通知 NVIDIA 发布了哪些新驱动程序。 只需点一下鼠标，用户在不离开桌面的情况下即可直接更新驱动程序。\r\n" +
                    "2.可利用 NVIDIA 云端数据中心的强大能力来提供专为用户 PC 量身定制的设置。 点一下鼠标即可优化自己游戏的图形效果。 用户也可以使用定制的滑块来轻松设定自己想要的帧速率或图像质量。",
                TW = "GeForce Experience 是 GeForce 繪圖卡的一項隨附應用程式。它可以讓您的驅動程式保持在最新版本，並自動最佳化您的遊戲設定\r\n" +
                "1.在 NVIDIA 發布新版驅動程式時自動通知您。只要按一下滑鼠即可直接更新驅動程式，無需離開您的桌面。\r\n" +
                "2.運用 NVIDIA 雲端資料中心的能力，為電腦提供合適的最佳化設定。只要按一下，就可讓遊戲繪圖最佳化。您也可以使用自訂滑桿，輕鬆獲得您偏好的每秒顯示幀數或畫質。",
                US = "GeForce Experience is the companion application to your GeForce graphics card. It keeps your drivers up to date, it automatically optimizes your game settings\r\n" +
                    "Automatically notifies you of new driver releases from NVIDIA. With a single click, you can update the driver directly, without leaving your desktop.\r\n" +
                    "Uses the power of the NVIDIA cloud data center to provide optimal settings tailored to your PC. Optimize your game's graphics with a single click. Or use the custom slider to easily dial in your preferred framerate or image quality.",
                ImagePath = @"C:\Program Files (x86)\NVIDIA Corporation\NVIDIA GeForce Experience\NVIDIA GeForce Experience.exe"
            });
            PELRAVEL_Apps.Add(new Description_PELRAVEL_Project() {
                Item = "Killer Network Manager",
                CN = "CN",
                TW = "tw",
                US = "With Killer Network Manager, you have full control over your Internet connection. \r\n" +
                    "Features\r\n" +
                    "1.  Enables you see which applications are hogging bandwidth and tune performance for each, so they don’t interfere with your other programs. \r\n" +
                    "2.  Every application that connects to the Internet will appear in the Killer Network Manager, where you can see exactly how much bandwidth each program is using at any given time.",
                ImagePath = @"C:\Program Files\Killer Networking\Network Manager\NetworkManager.exe"
            });            
            // This entry is filled by property assignments rather than an initializer; the result
            // is the same as the entries above.
            Description_PELRAVEL_Project killer_pelravel_network_Manager = new Description_PELRAVEL_Project();

            killer_pelravel_network_Manager.Item = "Killer Network Manager";
            killer_pelravel_network_Manager.CN = "CN";
            killer_pelravel_network_Manager.TW = "tw";
            killer_pelravel_network_Manager.US = "With Killer Network Manager, you have full control over your Internet connection. \r\n" +
                "Features\r\n" +
                "1.  Enables you see which applications are hogging bandwidth and tune performance for each, so they don’t interfere with your other programs. \r\n" +
                "2.  Every application that connects to the Internet will appear in the Killer Network Manager, where you can see exactly how much bandwidth each program is using at any given time.";
            killer_pelravel_network_Manager.ImagePath = @"C:\Program Files\Killer Networking\Killer Control Center\KillerControlCenter.exe";

            PELRAVEL_Apps.Add(killer_pelravel_network_Manager);

            // A new list is built on every call, so callers may change the returned list without
            // affecting later calls.
            return PELRAVEL_Apps;
        }

        #endregion

    }
}
