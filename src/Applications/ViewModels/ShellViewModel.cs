/*
 * Exposes the shell view to the application through MEF. The view arrives through the importing
 * constructor, Show displays it, and ExitCommand closes it; for ShellWindow, closing saves the
 * links and shuts the application down. The title is the product name from WAF's ApplicationInfo.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using TileCreatorProxy.Applications.Views;
using System.Waf.Applications;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using System.Windows.Controls;
using TileCreatorProxy.Presentation.Views;
using Newtonsoft.Json;

namespace TileCreatorProxy.Applications.ViewModels
{
    [Export]
    internal class ShellViewModel : ViewModel<IShellView>
    {
        private readonly DelegateCommand exitCommand;

        [ImportingConstructor]
        public ShellViewModel(IShellView view)
            : base(view)
        {
            this.exitCommand = new DelegateCommand(Close);
        }
        
        public string Title { get { return ApplicationInfo.ProductName; } }

        public ICommand ExitCommand { get { return exitCommand; } }

        public void Show()
        {
            ViewCore.Show();
        }

        private void Close()
        {
            ViewCore.Close();
        }
    }
}
