using System.Windows;

namespace GIMMICC
{
    public partial class App : Application
    {
    }
}
