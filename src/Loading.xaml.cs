/*
 * Code-behind for a user control that holds only a busy Image inside a grid and has no logic of
 * its own.
 */
namespace RenteVik
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Loading.xaml.
    /// </summary>
    public partial class Loading : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Loading"/> class.
        /// </summary>
        public Loading()
        {
            // Loads the markup, so busyIcon_Image exists only after this call.
            InitializeComponent();
        }
    }
}
