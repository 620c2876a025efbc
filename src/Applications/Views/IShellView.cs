/*
 * Show and close operations the shell view model calls; ShellWindow exports itself as this
 * interface.
 */
using System.Waf.Applications;

namespace TileCreatorProxy.Applications.Views
{
    internal interface IShellView : IView
    {
        void Show();

        void Close();
    }
}
