/*
 * Keeps the shell view model received through its importing constructor and shows it when Run is
 * called; Initialize and Shutdown have empty bodies.
 */
using System.ComponentModel.Composition;
using TileCreatorProxy.Applications.ViewModels;

namespace TileCreatorProxy.Applications.Controllers
{
    /// <summary>
    /// Composed by MEF in App.OnStartup; puts the shell window on screen.
    /// </summary>
    [Export]
    internal class ApplicationController
    {
        private readonly ShellViewModel shellViewModel;

        /// <summary>
        /// MEF uses this constructor and must find a ShellViewModel export to pass in, or
        /// composition fails.
        /// </summary>
        [ImportingConstructor]
        public ApplicationController(ShellViewModel shellViewModel)
        {
            this.shellViewModel = shellViewModel;
        }

        public void Initialize()
        {
        }

        public void Run()
        {
            shellViewModel.Show();
        }

        public void Shutdown()
        {
        }
    }
}
