using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using TileCreatorProxy.Applications.Views;
using Microsoft.Win32;
using Newtonsoft.Json;
using TileCreatorProxy.Properties;
using System.Collections.ObjectModel;
using System.Diagnostics;

namespace TileCreatorProxy.Presentation.Views
{
    /// <summary>
    /// Interaction logic for ShellWindow.xaml
    /// </summary>
    [Export(typeof(IShellView))]
    public partial class ShellWindow : MetroWindow, IShellView
    {
        /// <summary>
        /// The links are read and any placeholder is added before InitializeComponent, so the
        /// placeholder message box appears before the window's controls exist.
        /// </summary>
        public ShellWindow()
        {
            //Deserialize Existing Proxies.
            Collection<ProxyLink> links = JsonConvert.DeserializeObject<Collection<ProxyLink>>(TileCreatorProxy.Properties.Settings.Default.Setting);
            // A null result from deserialization is replaced by an empty list, so the count and
            // add calls below work.
            if (links == null)
                links = new Collection<ProxyLink>();

            string[] args = Environment.GetCommandLineArgs();
            String protocol = "tilecreator://";
            // Same as in App: only a protocol link is read.
            if(args.Length > 1 && args[1].StartsWith(protocol, StringComparison.OrdinalIgnoreCase))
            {
                String proxyName = args[1].Substring(protocol.Length);
                // Trims one trailing slash exactly as App does, so both look for the same name.
                if (proxyName.Length > 0 && proxyName.IndexOf('/') == (proxyName.Length - 1))
                {
                    proxyName = proxyName.Substring(0, proxyName.Length - 1);
                }
                bool doesExist = false;
                foreach (ProxyLink link in links)
                {
                    if(proxyName.Equals(link.Id))
                    {
                        doesExist = true;
                    }
                }
                if(!doesExist)
                {
                    MessageBox.Show("Looks like you tried to launch an app with the name: \"" + proxyName + "\". No link was found using that name so conveniently we have created one for you. Please finish filling out the path information for said link.", "Hmmm...");
                    // The placeholder has an empty path, so launching it reports the missing path
                    // until the user fills it in and the window saves the list.
                    links.Add(new ProxyLink(proxyName, "", "", false, false));
                }
            }

            InitializeComponent();
            //Bindings have to be declared after initialization of the component.
            if (links.Count == 0)
            {
                links.Add(new ProxyLink());
            }
            // Links are added to Items directly and the deserialized collection is not kept; later
            // handlers read and change ProxyList.Items.
            this.ProxyList.Items.Clear();
            foreach (ProxyLink link in links)
            {
                this.ProxyList.Items.Add(link);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            // Whatever rows the list holds at close, including blank ones, are saved as indented
            // JSON in the same format onImport reads back.
            TileCreatorProxy.Properties.Settings.Default.Setting = JsonConvert.SerializeObject(this.ProxyList.Items, Newtonsoft.Json.Formatting.Indented);
            TileCreatorProxy.Properties.Settings.Default.Save();
            base.OnClosed(e);

            // Shutting down here makes closing this window end the application.
            Application.Current.Shutdown();
        }

        private void Add_Shortcuts(object sender, RoutedEventArgs e)
        {
            this.ProxyList.Items.Add(new ProxyLink());
        }

        private void onDonate(object sender, RoutedEventArgs e)
        {
            // Passing a URL to Process.Start hands it to the shell, which opens it in the default
            // browser.
            Process.Start("https://www.paypal.com/cgi-bin/webscr?cmd=_s-xclick&hosted_button_id=YOUR_HOSTED_BUTTON_ID");
        }

        private void onImport(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".config"; // Default file extension
            dlg.Filter = "Config documents (.config)|*.config"; // Filter files by extension 

            // Show open file dialog box 
            Nullable<bool> result = dlg.ShowDialog();
            // The file text is kept outside the try block so the legacy parser in the catch can
            // reuse it. If reading the file itself failed, text is still empty and the legacy
            // parse finds no lines, so answering Yes just empties the list.
            String text = "";
            // Process open file dialog box results 
            if (result == true)
            {
                try
                {
                    text = System.IO.File.ReadAllText(dlg.FileName);
                    // Text that is not JSON makes DeserializeObject throw before Clear runs, so
                    // the current rows stay until the prompt below is answered.
                    Collection<ProxyLink> links = JsonConvert.DeserializeObject<Collection<ProxyLink>>(text);
                    this.ProxyList.Items.Clear();
                    foreach (ProxyLink link in links)
                    {
                        this.ProxyList.Items.Add(link);
                    }
                }
                catch (Exception exc)
                {
                    // Answering No shows the exception details; Yes retries the same text as the
                    // older one-entry-per-line format.
                    if(MessageBox.Show("Were you trying to import an old version of TileCreator Proxy (a.k.a. ApprovedApps.config)?", "Hmmm...", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                    {
                        MessageBox.Show("Please send the below message to support@mail.example \nThank you, \nPritevio\n\n" + exc.ToString(), "Sorry! There was an issue...");
                    }
                    else
                    {
                        try
                        {
                            // Legacy format is one "name:path" per line; blank lines are skipped,
                            // and another line with no colon gives IndexOf -1 and throws, which
                            // leaves the list partly filled.
                            string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                            this.ProxyList.Items.Clear();
                            foreach (string line in lines)
                            {
                                String linkName = line.Substring(0, line.IndexOf(':'));
                                // Only the first colon splits the line, so
                                // "Editor:C:\Tools\ed.exe" gives the name "Editor" and the path
                                // "C:\Tools\ed.exe".
                                String linkPath = line.Substring(line.IndexOf(':')+1);
                                // Legacy entries carry no arguments and are neither elevated nor
                                // single-instance.
                                this.ProxyList.Items.Add(new ProxyLink(linkName, linkPath, "", false, false));
                            }
                        }
                        catch(Exception legacyException)
                        {
                            MessageBox.Show("There was an issue with your ApprovedApps.config file.\n The error was: " + legacyException.ToString(), "Hmmm...");
                        }
                    }
                }
            }
        }

        private void onExport(object sender, RoutedEventArgs e)
        {
            // Configure save file dialog box 
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "TileCreator Proxy Export"; // Default file name
            dlg.DefaultExt = ".config"; // Default file extension
            dlg.Filter = "Config documents (.config)|*.config"; // Filter files by extension 

            // Show save file dialog box
            Nullable<bool> result = dlg.ShowDialog();

            // Process save file dialog box results 
            if (result == true)
            {
                // Save document 
                string filename = dlg.FileName;
                // The list is written in the same JSON form as the stored setting, so an exported
                // file can be loaded again through onImport.
                String serialized = JsonConvert.SerializeObject(this.ProxyList.Items, Newtonsoft.Json.Formatting.Indented);
                try
                {
                    // A StreamWriter opened with just a path replaces any existing file of that
                    // name.
                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(filename))
                    {
                        file.Write(serialized);
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show("There was an issue exporting to \"" + filename + "\".\n The error was: " + exc.ToString(), "Hmmm...");
                }
            }
        }

        private void Remove_Link(object sender, RoutedEventArgs e)
        {
            Button button = (Button)sender;
            // The clicked button's DataContext is the row's ProxyLink, which Remove finds by
            // reference because ProxyLink does not override Equals.
            this.ProxyList.Items.Remove(button.DataContext);
        }

        private void onOpenFilePicker(object sender, RoutedEventArgs e)
        {
            // Configure open file dialog box 
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();

            // Show open file dialog box 
            Nullable<bool> result = dlg.ShowDialog();

            // Process open file dialog box results 
            if (result == true)
            {
                // The index lookup and GetItemAt return the same ProxyLink as the button's
                // DataContext.
                int i = this.ProxyList.Items.IndexOf(((Button)sender).DataContext);
                ProxyLink link = (ProxyLink)this.ProxyList.Items.GetItemAt(i);
                String name = dlg.SafeFileName;
                // SafeFileName has no directory part, and removing every dot turns "notepad.exe"
                // into "notepadexe" for the suggested name.
                name = name.Replace(".", "");
                // The path is replaced before the rename question, so it changes whatever the user
                // answers.
                link.Path = dlg.FileName;
                if ("".Equals(link.Id))
                {
                    link.Id = name;
                }
                else
                {
                    var renameResult = MessageBox.Show("Would you like to change the proxy link name from \"" + link.Id + "\" to \"" + name + "\"?", "Shall we change the name?", MessageBoxButton.YesNoCancel);

                    // Only Yes renames; No and Cancel keep the current Id.
                    switch (renameResult)
                    {
                        case MessageBoxResult.Yes:
                            link.Id = name;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Works like App.LaunchApplication: blank paths and start failures are reported in a
        /// message box, and Shutdown is requested only after a successful start when asked for.
        /// </summary>
        private void LaunchApplication(ProxyLink link, bool shutdownOnSuccess, bool closeTileCreator)
        {
            if (link.Path != null && link.Path.Trim() != "")
            {
                var info = new ProcessStartInfo(link.Path);
                if (link.Admin)
                    info.Verb = "runas";
                if (!"".Equals(link.Args))
                    info.Arguments = link.Args;

                try
                {
                    Process.Start(info);
                    if (shutdownOnSuccess)
                        Application.Current.Shutdown();
                }
                catch (Exception e)
                {
                    MessageBox.Show("TileCreator Proxy tried to launch Link Path: \"" + link.Path + "\" from Link Name: \"" + link.Id + "\" but there was an exception thrown! Please verify that the path is correct and all other link information.", "Error on Launch");
                }
            }
            else
            {
                MessageBox.Show("No specified path for \"" + link.Id + "\". Please finish filling out the Path field. \nCheers, Pritevio", "Friendly Message");
            }
        }

        private void onHelp(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Do you want navigate to the xda-developers forum for TileCreator for any help or questions?", "Need help?", MessageBoxButton.YesNoCancel);

            // Only Yes opens the help page in the default browser; No and Cancel do nothing.
            switch (result)
            {
                case MessageBoxResult.Yes:
                    Process.Start("http://forum.xda-developers.com/windows-10/development/app-tilecreator-create-tiles-to-t3171167");
                    break;
            }
        }

        /// <summary>
        /// Not referenced by ShellWindow.xaml.
        /// </summary>
        private void onCreateTile(object sender, RoutedEventArgs e)
        {
            var result = MessageBox.Show("Do you want navigate to the xda-developers forum for TileCreator for any help or questions?", "Need help?", MessageBoxButton.YesNoCancel);

            switch (result)
            {
                case MessageBoxResult.Yes:
                    Process.Start("http://forum.xda-developers.com/windows-10/development/app-tilecreator-create-tiles-to-t3171167");
                    break;
            }
        }

        private void onTest(object sender, RoutedEventArgs e)
        {
            // Launches the clicked row's link without shutting down, so a path can be tried while
            // the window stays open.
            int i = this.ProxyList.Items.IndexOf(((Button)sender).DataContext);
            ProxyLink link = (ProxyLink)this.ProxyList.Items.GetItemAt(i);
            LaunchApplication(link, false, true);
        }
    }
}
