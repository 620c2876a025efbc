using MahApps.Metro.Controls;
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel.Composition.Hosting;
using Newtonsoft.Json;
using TileCreatorProxy.Applications;
using System.Collections.ObjectModel;
using TileCreatorProxy.Presentation.Views;
using System.Diagnostics;
using System.ComponentModel.Composition;
using System.Reflection;
using System.Waf.Foundation;
using System.Runtime.InteropServices;
using TileCreatorProxy.Properties;
using TileCreatorProxy.Applications.Controllers;

namespace TileCreatorProxy
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Passing IntPtr.Zero as the class name makes FindWindow match on the window title alone.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        private const uint WM_CLOSE = 0x0010;

        private AggregateCatalog catalog;
        private CompositionContainer container;
        private ApplicationController controller;

        #region OnStartup
        protected override void OnStartup(StartupEventArgs e)
        {
            // This runs before the container and controller are created, so a protocol launch can
            // start its target and request shutdown first.
            launchExternalAppIfArgsPresent();
            base.OnStartup(e);
            
            // Create the MEF catalog and container.
            catalog = new AggregateCatalog();
            catalog.Catalogs.Add(new AssemblyCatalog(typeof(Model).Assembly));
            catalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
            // DisableSilentRejection makes composition fail with an error when a part's imports
            // cannot be satisfied, instead of quietly dropping that part.
            container = new CompositionContainer(catalog, CompositionOptions.DisableSilentRejection);

            var batch = new CompositionBatch();
            // Exporting the container into itself lets composed parts import the
            // CompositionContainer. The batch is composed before the controller is requested, so
            // that export is already available.
            batch.AddExportedValue(container);
            container.Compose(batch);

            // Create the ApplicationController, initialize it and run the application.
            controller = container.GetExportedValue<ApplicationController>();
            controller.Initialize();
            controller.Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Shut down the ApplicationController and release the composition container.
            controller.Shutdown();
            container.Dispose();
            catalog.Dispose();

            base.OnExit(e);
        }

        private void launchExternalAppIfArgsPresent()
        {
            string[] args = Environment.GetCommandLineArgs();
            String protocol = "tilecreator://";
            // args[0] is the executable path, so a protocol link shows up as args[1]; any other
            // argument is ignored.
            if(args.Length > 1 && args[1].StartsWith(protocol, StringComparison.OrdinalIgnoreCase))
            {
                // Close the original instance of TileCreator because it may be stuck on a dialog opening.
                IntPtr ptr = FindWindowByCaption(IntPtr.Zero, "TileCreator");
                // FindWindow returns IntPtr.Zero when no window has that exact title, and then
                // nothing is closed. SendMessage waits until the found window has handled
                // WM_CLOSE.
                if (ptr != IntPtr.Zero)
                {
                    SendMessage(ptr, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                }

                // Deserialize Existing Proxies to find which one to execute.
                Collection<ProxyLink> links = JsonConvert.DeserializeObject<Collection<ProxyLink>>(TileCreatorProxy.Properties.Settings.Default.Setting);
                // A null result from the stored JSON is replaced by an empty list, so the loop
                // below simply finds no match.
                if (links == null)
                    links = new Collection<ProxyLink>();

                // Load targeted proxy.
                String proxyName = args[1].Substring(protocol.Length);
                Debug.WriteLine("Looking for proxy: '" + proxyName + "'");
                // Only one trailing slash is trimmed: "Notepad/" becomes "Notepad".
                if(proxyName.Length > 0 && proxyName.IndexOf('/') == (proxyName.Length - 1))
                {
                    // This is reached only when the first slash is the last character, so "a/b/"
                    // (first slash at 1, length 4) is kept whole.
                    proxyName = proxyName.Substring(0, proxyName.Length - 1);
                }
                // The loop does not stop at the first hit: every link whose Id equals the name,
                // compared case-sensitively, is launched, while the protocol prefix itself was
                // matched ignoring case.
                foreach (ProxyLink link in links)
                {
                    if (proxyName.Equals(link.Id))
                    {
                        Debug.WriteLine("Found link for: '" + proxyName + "'");
                        LaunchApplication(link, true);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a link's target through a ProcessStartInfo. A blank or missing path shows a
        /// message instead, and a failed start shows an error and leaves the application running.
        /// </summary>
        private static void LaunchApplication(ProxyLink link, bool shutdownOnSuccess)
        {
            if(link.Path != null && link.Path.Trim() != "")
            {
                Debug.WriteLine("Starting TileCreator with path: '" + link.Path + "'");
                var info = new ProcessStartInfo(link.Path);
                // The runas verb asks the shell to start the target elevated.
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
            } else
            {
                MessageBox.Show("No specified path for \"" + link.Id + "\". Please finish filling out the Path field. \nCheers, Pritevio", "Friendly Message");
            }
        }
        #endregion
    }

    public class Program
    {
        [STAThread]
        public static void Main()
        {
            // Resolves assemblies the runtime cannot find by looking for an embedded resource
            // named after the simple assembly name. Returning null lets the normal load failure
            // proceed.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                // The full display name is cut to its simple name, so a request for
                // Newtonsoft.Json of any version looks up
                // TileCreatorProxy.DllsAsResource.Newtonsoft.Json.dll.
                string resourceName = "TileCreatorProxy.DllsAsResource." + new AssemblyName(args.Name).Name + ".dll";
                using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    if (stream != null)
                    {
                        byte[] data = new byte[stream.Length];
                        stream.Read(data, 0, data.Length);
                        return Assembly.Load(data);
                    }
                }
                return null;
            };
            // The handler is registered before App.Main, so it is in place when the WPF
            // application first needs the embedded libraries.
            App.Main();
        }
    }
}
