// Stand-in for the WPF Application Framework (System.Waf.Core and System.Waf.Wpf), which no package
// registry here serves: only what the program calls.
using System;
using System.Reflection;
using System.Windows.Input;

namespace System.Waf.Foundation
{
    /// <summary>
    /// Base class of model objects; the program only takes its assembly for the MEF catalog.
    /// </summary>
    public abstract class Model
    {
    }
}

namespace System.Waf.Applications
{
    /// <summary>
    /// A view whose DataContext a view model sets to itself.
    /// </summary>
    public interface IView
    {
        object DataContext { get; set; }
    }

    /// <summary>
    /// Base class of view models: keeps its view and makes itself the view's DataContext.
    /// </summary>
    public abstract class ViewModel<TView> where TView : IView
    {
        private readonly TView view;

        protected ViewModel(TView view)
        {
            this.view = view;
            view.DataContext = this;
        }

        protected TView ViewCore { get { return view; } }
    }

    /// <summary>
    /// A command that runs an action and can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action execute;

        public DelegateCommand(Action execute)
        {
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            execute();
        }
    }

    /// <summary>
    /// Information about the running program, read from its entry assembly's attributes.
    /// </summary>
    public static class ApplicationInfo
    {
        public static string ProductName
        {
            get
            {
                var attribute = Assembly.GetEntryAssembly().GetCustomAttribute<AssemblyProductAttribute>();
                return attribute != null ? attribute.Product : "";
            }
        }
    }
}
