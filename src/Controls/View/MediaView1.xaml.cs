/*
 * Grid whose content comes from its markup; the constructor only loads it.
 */
using System.Windows;
using System.Windows.Controls;
using MediaViewer.Data;
namespace MediaViewer.Controls.View
{
    public partial class MediaView1 : Grid
    {
        public MediaView1()
        {
            InitializeComponent();
        }
    }
}
