/*
 * Loads the window's XAML, then binds it to a new MainWindowViewModel.
 */
using System.Windows;
using GIMMICC.ViewModel;

namespace GIMMICC
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            DataContext = new MainWindowViewModel();
        }
    }
}
